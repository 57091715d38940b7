using UnityEngine;

/// <summary>
/// Base of every screen: links the GUIItems below it so that their clicks and animation ends come
/// back here.
/// </summary>
public class GUIItemsManager : MonoBehaviour
{
    protected GUIItem[] marrItems = new GUIItem[0];

    /// <summary>
    /// Links every item below this screen, hidden ones too. Calling it again only links again.
    /// </summary>
    public void Init()
    {
        marrItems = GetComponentsInChildren<GUIItem>(true);
        for (int i = 0; i < marrItems.Length; i++)
        {
            marrItems[i]._Manager = this;
        }
    }

    /// <summary>
    /// Plays the entry animation of every item that is shown.
    /// </summary>
    public void OnStart()
    {
        for (int i = 0; i < marrItems.Length; i++)
        {
            if (marrItems[i].gameObject.activeInHierarchy)
            {
                marrItems[i].BeginEntryAnimation();
            }
        }
    }

    public virtual void OnButtonCallBack(GUIItem item)
    {
    }

    public virtual void OnEntryAnimationCompleted()
    {
    }

    public virtual void OnExitAnimationCompleted()
    {
    }
}
