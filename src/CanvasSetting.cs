/*
 * Shows a tips dialog and a yes/no dialog through CanvasUI, keeping the pending confirm action in
 * chooseAction until one of the buttons answers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框与确认框
/// </summary>
public class CanvasSetting : MonoBehaviour
{
    public static CanvasSetting Instance;

    public GameObject tipsUI;
    public Text tipsText;

    public GameObject chooseUI;
    public Text chooseText;
    public GameObject chooseNoButton;
    private Action chooseAction;

    void Awake()
    {
        Instance = this;
    }

    public void OpenTipsUI(string tips)
    {
        tipsText.text = tips;
        CanvasUI.Instance.OpenUI(tipsUI);
    }

    public void CloseTipsUI()
    {
        CanvasUI.Instance.CloseUI(tipsUI, null);
    }

    /// <summary>
    /// Yes runs onConfirm once; no, or a new dialog, drops it. canCancel shows the no button.
    /// </summary>
    public void OpenChooseUI(string text, Action onConfirm, bool canCancel)
    {
        chooseText.text = text;
        chooseAction = onConfirm;
        chooseNoButton.SetActive(canCancel);
        CanvasUI.Instance.OpenUI(chooseUI);
    }

    public void ChooseYes()
    {
        // The action is taken and cleared before it runs, so a callback that opens another dialog
        // keeps its new action, and CanvasUI.OpenUI then stops the closing fade.
        Action action = chooseAction;
        chooseAction = null;
        CanvasUI.Instance.CloseUI(chooseUI, null);
        action?.Invoke();
    }

    public void ChooseNo()
    {
        chooseAction = null;
        CanvasUI.Instance.CloseUI(chooseUI, null);
    }
}
