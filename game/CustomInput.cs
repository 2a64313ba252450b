// Set by the on-screen controls, read by the player's code.
public static class CustomInput
{
    public static bool Fire;
    public static bool SkillUse;
    public static bool SuperSkillUse;
    public static float Axis;
}
