// Stand-in for the 2D Toolkit (tk2d) plug-in: a UI item that the host touches and the slider.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    /// <summary>
    /// Host: a tap on the item; nothing while it is disabled or its object inactive.
    /// </summary>
    public void Touch()
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        OnDown?.Invoke();
        OnUp?.Invoke();
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
    }
}

public class tk2dUIScrollbar : MonoBehaviour
{
    float value;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}
