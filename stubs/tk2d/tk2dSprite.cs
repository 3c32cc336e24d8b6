// Stand-in for the 2D Toolkit (tk2d) plug-in: sprites that keep their sprite's name for the host.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}
