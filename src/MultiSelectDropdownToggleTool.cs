/*
 * Sits on each item toggle of a multi-select dropdown. On Start it registers its toggle with the
 * dropdown tool, sets the toggle's initial state from the tool's myValues and hooks value changes.
 * Turning an item on adds its label to myValues, unless the label is already there or maxNum is
 * reached; turning it off removes the label. The 选择全部 item sets every other toggle to its own
 * state. The static isNoTriggerValueChanged flag marks changes made by code, so listeners fired by
 * those changes skip the select-all cascade.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 多下拉Toggle工具类
/// </summary>
public class MultiSelectDropdownToggleTool : MonoBehaviour
{
    /// <summary>
    /// 多选下拉工具类
    /// </summary>
    [SerializeField] public MultiSelectDropdownTool multiSelectDropdownTool;
    [SerializeField] public MultiSelectDropdownTest multiSelectDropdownTest;
    /// <summary>
    /// 多选toggle
    /// </summary>
    [SerializeField] private Toggle multiSelectToggle;
    /// <summary>
    /// 多选下拉框
    /// </summary>
    [SerializeField] private Dropdown multiSelectDropdown;
    /// <summary>
    /// 多选选项文本
    /// </summary>
    [SerializeField] public string dropText;
    /// <summary>
    /// Static, so it is shared across every dropdown; it is set only around changes to isOn made by
    /// code and cleared right after.
    /// </summary>
    public static bool isNoTriggerValueChanged;
    [SerializeField] public int maxNum = 99;

    private void Start()
    {
        Text text = multiSelectToggle.transform.Find("Label").GetComponent<Text>();
        // An item whose label still reads Toggle is not treated as an option and is neither
        // registered nor wired.
        if (text.text.Equals("Toggle")) return;
        //将toggle传入多选下拉工具类对应容器
        if (!multiSelectDropdownTool.multiSelectToggle.Contains(multiSelectToggle))
        {
            multiSelectDropdownTool.multiSelectToggle.Add(multiSelectToggle);
        }

        dropText = text.text;

        //添加全选功能
        if (text.text.Equals("选择全部"))
        {
            text.text = "选择全部";
            multiSelectToggle.isOn = true;
            //判断全选是否开启
            for (int i = 1; i < multiSelectDropdown.options.Count; i++)
            {
                if (!multiSelectDropdownTool.myValues.Contains(multiSelectDropdown.options[i].text))
                {
                    multiSelectToggle.isOn = false;
                }
            }
            multiSelectToggle.onValueChanged.AddListener((bool value) =>
            {
                if (isNoTriggerValueChanged) return;
                foreach (Toggle toggle in multiSelectDropdownTool.multiSelectToggle)
                {
                    if (!toggle.transform.Find("Label").GetComponent<Text>().text.Equals("选择全部"))
                    {
                        isNoTriggerValueChanged = true;
                        // Each other toggle's own listener runs with the flag set, so it adds or
                        // removes its value but does not touch select-all.
                        toggle.isOn = value;
                        isNoTriggerValueChanged = false;
                    }
                }
            });
        }
        else
        {
            multiSelectToggle.isOn = multiSelectDropdownTool.myValues.Contains(text.text);

            //添加值改变函数
            multiSelectToggle.onValueChanged.AddListener((bool value) =>
            {

                string result = multiSelectToggle.transform.Find("Label").GetComponent<Text>().text;

                if (value)
                {
                    //开启选项
                    //防止多次触发，多选其他选项时会触发两次，比如选A，又选B，B就会添加2次
                    if (multiSelectDropdownTool.myValues.Contains(result))
                        return;
                    // With maxNum 1 and a value already chosen, a second pick is switched straight
                    // back off; that switch-off finds its label absent from myValues and returns
                    // without removing anything.
                    if (multiSelectDropdownTool.myValues.Count >= maxNum)
                    {
                        isNoTriggerValueChanged = true;
                        multiSelectToggle.isOn = false;
                        isNoTriggerValueChanged = false;
                        return;
                    }
                    multiSelectDropdownTool.myValues.Add(result);

                    //是否是系统触发
                    if (isNoTriggerValueChanged) return;

                    //判断是否全部开启，如果开启则让一个值为全部的toggle选中
                    Toggle toggleTemp = null;
                    // Each pass switches select-all on when it is reached and off again at any
                    // later unchecked item; with the flag set, select-all's own listener returns
                    // without touching the other items.
                    foreach (Toggle toggle in multiSelectDropdownTool.multiSelectToggle)
                    {
                        if (toggle.transform.Find("Label").GetComponent<Text>().text.Equals("选择全部"))
                        {
                            toggleTemp = toggle;
                            isNoTriggerValueChanged = true;
                            toggle.isOn = true;
                            isNoTriggerValueChanged = false;
                        }
                        else if (!toggle.isOn)
                        {
                            isNoTriggerValueChanged = true;
                            //关闭全选选项
                            if (toggleTemp != null)
                            {
                                toggleTemp.isOn = false;
                            }

                            isNoTriggerValueChanged = false;
                        }
                    }
                }
                else
                {
                    //关闭选项
                    if (!multiSelectDropdownTool.myValues.Contains(result))
                        return;

                    multiSelectDropdownTool.myValues.Remove(result);

                    if (isNoTriggerValueChanged) return;
                    // Unchecking any item clears select-all; the flag stops select-all's listener
                    // from then unchecking every other item.
                    foreach (Toggle toggle in multiSelectDropdownTool.multiSelectToggle)
                    {
                        if (toggle.transform.Find("Label").GetComponent<Text>().text.Equals("选择全部"))
                        {
                            isNoTriggerValueChanged = true;
                            toggle.isOn = false;
                            isNoTriggerValueChanged = false;
                        }
                    }
                }

            });
            // A value already in the wrapper's resultList turns the item on, and the listener just
            // added then records it in myValues.
            if (multiSelectDropdownTest.resultList.Contains(dropText))
            {
                multiSelectToggle.isOn = true;
            }

        }




    }

    /// <summary>
    /// Unregisters the toggle so the select-all loops never visit a destroyed item.
    /// </summary>
    private void OnDestroy()
    {
        //将toggle从多选下拉工具类对应容器中删除
        if (multiSelectDropdownTool.multiSelectToggle.Contains(multiSelectToggle))
        {
            multiSelectDropdownTool.multiSelectToggle.Remove(multiSelectToggle);
        }
    }
}
