using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 界面的打开、关闭与场景加载
/// </summary>
public class CanvasUI : MonoBehaviour
{
    public static CanvasUI Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the panel at full alpha, also bringing back one that was only faded out.
    /// </summary>
    public void OpenUI(GameObject ui)
    {
        ui.SetActive(true);
        if (ui.GetComponent<CanvasGroup>())
        {
            ui.GetComponent<CanvasGroup>().DOKill();
            ui.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// Fades the panel out, hides it, then runs onClosed.
    /// </summary>
    public void CloseUI(GameObject ui, Action onClosed)
    {
        if (ui.GetComponent<CanvasGroup>())
        {
            ui.GetComponent<CanvasGroup>().DOKill();
            ui.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() =>
            {
                ui.SetActive(false);
                onClosed?.Invoke();
            });
        }
        else
        {
            ui.SetActive(false);
            onClosed?.Invoke();
        }
    }

    public void OpenCloseUI(GameObject ui)
    {
        if (ui.activeSelf)
        {
            CloseUI(ui, null);
        }
        else
        {
            OpenUI(ui);
        }
    }

    public IEnumerator AsyncLoadScene(string sceneName)
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncOperation.isDone)
        {
            yield return null;
        }
    }
}
