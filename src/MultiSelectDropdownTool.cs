/*
 * Holds the selection of one multi-select dropdown: myValues keeps the chosen labels and raises
 * change events, and multiSelectToggle lists the item toggles currently in use. Start waits about
 * a millisecond, then sets the caption from the wrapper's resultList, or to 点击选择 when that list is
 * empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 多下拉工具类
/// </summary>
public class MultiSelectDropdownTool : MonoBehaviour
{
    /// <summary>
    /// 多选下拉选项
    /// </summary>
    [SerializeField] private Dropdown multiSelectDropdown;
    /// <summary>
    /// 储存多选结果，可以自定义改为任意类型
    /// </summary>
    public MyList<string> myValues = new MyList<string>();
    /// <summary>
    /// 值改变则改变完成值的集合
    /// </summary>
    public List<string> lookValues = new List<string>();
    /// <summary>
    /// 多选条目列表
    /// </summary>
    public List<Toggle> multiSelectToggle = new List<Toggle>();
    [SerializeField] public MultiSelectDropdownTest multiSelectDropdownTest;

    private async Task Start()
    {
        // lookValues becomes the same list object as myValues, so it reflects the current
        // selection.
        lookValues = myValues;
        await System.Threading.Tasks.Task.Delay(1);

        if (multiSelectDropdownTest.resultList.Count == 0)
        {
            multiSelectDropdown.captionText.text = "点击选择";
        }
        else
        {
            multiSelectDropdown.captionText.text = string.Join(",", multiSelectDropdownTest.resultList);
        }
    }
}
