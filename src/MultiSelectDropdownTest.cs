/*
 * Fills the Dropdown's options from optionList and keeps resultList in step with the dropdown
 * tool's selection. SetData links this object to the toggle tool and the dropdown tool, then
 * subscribes to the tool's list-change event. An add inserts the value if it is absent, a removal
 * deletes it, and the caption is rewritten as the comma-joined results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MultiSelectDropdownTest : MonoBehaviour
{
    [SerializeField] public Dropdown multiSelectDropdown;
    public MultiSelectDropdownToggleTool multiSelectDropdownToggle;


    private List<Dropdown.OptionData> multiSelectDropdownOptionData;

    public List<string> optionList;
    public List<string> resultList;


    private void Start()
    {
        SetData();

    }

    public void SetData()
    {
        multiSelectDropdownToggle.multiSelectDropdownTest = this;
        multiSelectDropdownOptionData = new List<Dropdown.OptionData>();
        for (int i = 0; i < optionList.Count; i++)
        {
            multiSelectDropdownOptionData.Add(new Dropdown.OptionData(optionList[i]));
        }
        multiSelectDropdown.options = multiSelectDropdownOptionData;
        multiSelectDropdown.GetComponent<MultiSelectDropdownTool>().multiSelectDropdownTest = this;


        // SetData runs in Start and again whenever a caller refills optionList, and each run adds
        // another listener; the Contains checks keep repeated events from duplicating entries.
        multiSelectDropdown.GetComponent<MultiSelectDropdownTool>().myValues.myListChangedEvent.AddListener((isAdd, value) =>
        {
            if (isAdd && !resultList.Contains(value))
            {
                resultList.Add(value);
            }
            if (!isAdd && resultList.Contains(value))
            {
                resultList.Remove(value);
            }
            multiSelectDropdown.captionText.text = string.Join(",", resultList);
        });

    }

}
