/*
 * Pages through instruction texts and icons held in parallel lists, going back to the first page
 * whenever the object is enabled and marking the instructions as read on any page change.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InstructionsControl : MonoBehaviour
{
    public List<string> InstructionsSet;
    public List<Sprite> InstructionsIcon;
    public TextMeshProUGUI InstructionsTextCurrent;
    public Image icon;
    private int index;

    private void OnEnable()
    {
        ResetIndex();
    }

    private void Start()
    {
        ResetIndex();
    }

    public void ResetIndex()
    {
        index = 0;
        InstructionsTextCurrent.text = InstructionsSet[0];
        icon.sprite = InstructionsIcon[0];
    }

    public void ChangeIndex(int amount)
    {
        // Wraps once in either direction: with 5 pages, 4 + 1 becomes 0 and 0 - 1 becomes 4.
        index += amount;

        if (index >= InstructionsSet.Count)
        {
            index -= InstructionsSet.Count;
        }
        if (index < 0)
        {
            index = InstructionsSet.Count + index;
        }
        InstructionsTextCurrent.text = InstructionsSet[index];
        icon.sprite = InstructionsIcon[index];
        PlayerPrefs.SetInt("hasInstructionsRead", 1);
    }
}
