/*
 * Shows one special-ability line: for a given Data_CmdInfo, the label gets its localized buff text
 * filled with buff_value, and null changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpecialAbilityElement : DynamicScrollViewItem
{
    public MultiLanguageLabel ability_content;

    protected override void Awake()
    {
        base.Awake();
    }

    public void SetSpecialAbilityElement(Data_CmdInfo cmd_info)
    {
        if(cmd_info != null)
        {
            ability_content.SetText(cmd_info.desc_buff, cmd_info.buff_value);
        }
    }
}
