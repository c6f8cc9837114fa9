/*
 * Drives a set of toggle entries by hand. ToggleOn shows the "on" child and hides the "off" child
 * of the clicked entry, and does the reverse for every other entry; any missing child is logged by
 * its path. TogglesOn instead activates or deactivates whole entries by their list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleGroupDIY : MonoBehaviour
{
    public List<Transform> toggles = new List<Transform>();

    public void ToggleOn(Transform _clickT)
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            Transform on = toggles[i].Find("on");
            Transform off = toggles[i].Find("off");
            // The match is by reference, so passing a transform that isn't in toggles switches
            // every entry to its "off" look.
            if (_clickT == toggles[i])
            {
                if (on != null)
                    on.gameObject.SetActive(true);
                else
                    PrintBug(toggles[i].name + "/on");

                if (off != null)
                    off.gameObject.SetActive(false);
                else
                    PrintBug(toggles[i].name + "/off");
            }
            else
            {
                if (on != null)
                    on.gameObject.SetActive(false);
                else
                    PrintBug(toggles[i].name + "/on");

                if (off != null)
                    off.gameObject.SetActive(true);
                else
                    PrintBug(toggles[i].name + "/off");
            }
        }
    }

    public void TogglesOn(List<int> _onIndexs)
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            // Entries whose index isn't in the list are hidden, so an empty list hides them all;
            // indices outside the range are ignored.
            toggles[i].gameObject.SetActive(_onIndexs.Contains(i));
        }
    }

    private void PrintBug(string _errorInfo)
    {
        DebugGame.LogError(_errorInfo + " is null,pls check it.");
    }
}
