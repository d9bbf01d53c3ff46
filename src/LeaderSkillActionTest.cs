/*
 * Shows six buttons that start the assigned LeaderSkillGroup with one of three shield types. Each
 * button passes 1 or 2 as the second argument, with a callback that ignores the result.
 */
using UnityEngine;

public class LeaderSkillActionTest : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector. Every button calls Begin on it without a null check.
    /// </summary>
    public LeaderSkillGroup group;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnGUI()
    {
        GUILayoutOption guiWidth  = GUILayout.Width(180);
        GUILayoutOption guiHeight = GUILayout.Height( 70 );
        // Each pair of buttons differs only in the second argument passed to Begin.
        if( GUILayout.Button("ShieldTouch", guiWidth,guiHeight))
        {
            group.Begin(leaderSkillShieldType.ShieldTouch, 1, (bool result) => { } );
        }
        if( GUILayout.Button("ShieldTouch2", guiWidth,guiHeight))
        {
            group.Begin( leaderSkillShieldType.ShieldTouch, 2, (bool result) => { } );
        }

        if( GUILayout.Button("ShieldDrawOnce", guiWidth,guiHeight))
        {
            group.Begin( leaderSkillShieldType.ShieldDrawOnce, 1, (bool result) => { } );
        }
        if( GUILayout.Button("ShieldDrawOnce2", guiWidth,guiHeight))
        {
            group.Begin( leaderSkillShieldType.ShieldDrawOnce, 2, (bool result) => { } );
        }

        if( GUILayout.Button("ShieldTab", guiWidth,guiHeight))
        {
            group.Begin( leaderSkillShieldType.ShieldTab, 1, (bool result) => { } );
        }
        if( GUILayout.Button("ShieldTab2", guiWidth,guiHeight))
        {
            group.Begin( leaderSkillShieldType.ShieldTab, 2, (bool result) => { } );
        }
    }
}
