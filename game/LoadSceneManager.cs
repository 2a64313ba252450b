/*
 * Shows an animated loading label while the scene with build index 3 loads asynchronously.
 * OnEnable sets the initial text and position, then Start launches the dot animation alongside the
 * load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour
{
    [SerializeField] UILabel loadingLable;
    private int dots;

    private IEnumerator Start()
    {
        dots = 0;
        StartCoroutine(ChangeLable());
        yield return SceneManager.LoadSceneAsync(3);
    }

    IEnumerator ChangeLable()
    {
        // dots cycles through 1, 2, 3 and 4, then back to 0. That shows one to three dots and then
        // the bare word, one step every 0.25 s. The loop never ends by itself.
        while (dots > -1)
        {
            dots = dots + 1;

            switch (dots)
            {
                case 1:
                    loadingLable.text = Localization.Get("loading") + ".";
                    break;
                case 2:
                    loadingLable.text = Localization.Get("loading") + "..";
                    break;
                case 3:
                    loadingLable.text = Localization.Get("loading") + "...";
                    break;
                default:
                    loadingLable.text = Localization.Get("loading");
                    break;
            }

            if (dots > 3)
            {
                dots = 0;
            }

            yield return new WaitForSeconds(0.25f);
        }
    }

    private void OnEnable()
    {
        loadingLable.text = Localization.Get("loading");
        // Shifts the label left by half its width.
        loadingLable.gameObject.transform.localPosition = new Vector2(-loadingLable.width / 2f, 0);
    }
}
