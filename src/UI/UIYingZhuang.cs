/*
 * Binds the hard-decoration toggle to setting up or tearing down house decoration, the ceiling
 * toggle to ceiling mode, and each button under patterns to a message whose pattern type is parsed
 * from the button's name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 硬装: the hard-decoration and ceiling mode switches, and the paving patterns (each button named after its pattern).
/// </summary>
public class UIYingZhuang : MonoBehaviour
{
    public Toggle yingZhuang;
    public Toggle ceiling;
    public Transform patterns;

    private void Start()
    {
        yingZhuang.onValueChanged.AddListener(on =>
        {
            if (on)
            {
                Message_Deal.IsTagType(true, MainState.YingZhuang);
                HouseDeco.Initialize();
            }
            else
                HouseDeco.UnInitialize();
        });
        ceiling.onValueChanged.AddListener(on =>
        {
            if (on)
                Ceiling.Initialize();
            else
                Ceiling.UnInitialize();
            // Ceiling mode moves the hard-decoration toggle along without notify, so that toggle's
            // listener and its decoration setup do not run.
            yingZhuang.SetIsOnWithoutNotify(on);
        });
        foreach (Button button in patterns.GetComponentsInChildren<Button>(true))
        {
            var type = (ProgramMapType)Enum.Parse(typeof(ProgramMapType), button.name);
            button.onClick.AddListener(() => MessageInterface<MessageDef.OnProgrammeType>.Dispatch(new MessageDef.OnProgrammeType { arg_type = type }));
        }
    }
}
