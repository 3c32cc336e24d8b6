/*
 * Transform and tween helpers. The Set methods change one axis of a position. AlphaTo fades a
 * whole object tree through one DOTween tween whose target is the object, so DoTweenKill on that
 * object stops or finishes the fade.
 */
using UnityEngine;
using DG.Tweening;

public static class Util
{
    public static readonly Vector3 Vector3Zero = Vector3.zero;
    public static readonly Vector3 Vector3Back = Vector3.back;
    public static readonly Vector3 Vector3Right = Vector3.right;
    public static readonly Vector3 Vector3Up = Vector3.up;

    public static void SetX(Transform trans, float x)
    {
        // Position is a struct copy, so it is changed and written back whole.
        Vector3 pos = trans.position;
        pos.x = x;
        trans.position = pos;
    }

    public static void SetLocalX(this Transform trans, float x)
    {
        Vector3 pos = trans.localPosition;
        pos.x = x;
        trans.localPosition = pos;
    }

    /// <summary>
    /// Fades the alpha of the object's and its children's sprites and texts, on unscaled time so
    /// it also runs while the game is paused.
    /// </summary>
    public static void AlphaTo(GameObject go, float from, float to, float time, TweenCallback callback)
    {
        // Components are gathered once, inactive ones included, so children added later are not
        // faded.
        tk2dBaseSprite[] sprites = go.GetComponentsInChildren<tk2dBaseSprite>(true);
        TextMesh[] texts = go.GetComponentsInChildren<TextMesh>(true);
        SpriteRenderer[] renderers = go.GetComponentsInChildren<SpriteRenderer>(true);
        // One tweened value runs from from to to and is written into each collected colour,
        // keeping its RGB.
        DOTween.To(() => from, alpha =>
        {
            foreach (tk2dBaseSprite sprite in sprites)
            {
                sprite.color = Alpha(sprite.color, alpha);
            }
            foreach (TextMesh text in texts)
            {
                text.color = Alpha(text.color, alpha);
            }
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.color = Alpha(renderer.color, alpha);
            }
        }, to, time).SetTarget(go).SetUpdate(true).OnComplete(callback);
    }

    static Color Alpha(Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    public static void DoTweenKill(GameObject go, bool complete)
    {
        DOTween.Kill(go, complete);
    }
}
