/*
 * Darkens a button's background while its tk2dUIItem is held and restores it on release. Awake
 * works out which color-bearing component btnBG carries, and the down and up handlers subtract and
 * then add the same fixed tint on that component.
 */
using UnityEngine;


public class ButtonClickBGChange : MonoBehaviour
{
    private enum BGType
    {
        sprite,
        slicedSprite,
        textMesh
    }

    private BGType bgType;
    public GameObject btnBG;

    private tk2dUIItem btn;
    private Color changeColor;

    void Awake()
    {
        // Alpha is zero, so only RGB shifts: white (1,1,1,1) becomes (0.95,0.95,0.95,1) on press
        // and returns to exactly (1,1,1,1) on release.
        changeColor = new Color(0.05f, 0.05f, 0.05f, 0);
        btn = GetComponent<tk2dUIItem>();

        // Checked in this order; with none of the three components present, it falls back to
        // sprite.
        if (btnBG.GetComponent<tk2dSprite>())
        {
            bgType = BGType.sprite;
        }
        else if (btnBG.GetComponent<tk2dSlicedSprite>())
        {
            bgType = BGType.slicedSprite;
        }
        else if (btnBG.GetComponent<TextMesh>())
        {
            bgType = BGType.textMesh;
        }
		else
		{
			bgType = BGType.sprite;
		}
    }

    /// <summary>
    /// Subscribing here and removing in OnDisable keeps one handler per event across enable cycles;
    /// btn is already set because Awake runs first.
    /// </summary>
    void OnEnable()
    {
        btn.OnDown += BtnClickDown;
        btn.OnUp += BtnClickUp;
    }

    void OnDisable()
    {
        btn.OnDown -= BtnClickDown;
        btn.OnUp -= BtnClickUp;
    }

    void BtnClickDown()
    {
        if (bgType == BGType.sprite)
        {
            btnBG.GetComponent<tk2dSprite>().color -= changeColor;
        }
        else if (bgType == BGType.slicedSprite)
        {
            btnBG.GetComponent<tk2dSlicedSprite>().color -= changeColor;
        }
        else if (bgType == BGType.textMesh)
        {
            btnBG.GetComponent<TextMesh>().color -= changeColor;
        }
    }

    void BtnClickUp()
    {
        if (bgType == BGType.sprite)
        {
            btnBG.GetComponent<tk2dSprite>().color += changeColor;
        }
        else if (bgType == BGType.slicedSprite)
        {
            btnBG.GetComponent<tk2dSlicedSprite>().color += changeColor;
        }
        else if (bgType == BGType.textMesh)
        {
            btnBG.GetComponent<TextMesh>().color += changeColor;
        }
    }
}
