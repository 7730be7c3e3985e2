/*
 * Cycles a sprite through up to five colours using a ring of colour tweens, or sets a single
 * colour directly while keeping the sprite's alpha.
 */
using UnityEngine;

public class HG_TubeSprite : MonoBehaviour {

    [Header("TweenColor")]
    public TweenColor[] tweensColor;
    public int currentCountColors;

    public SpriteRenderer spriteRenderer;

    private void Repeat()
    {
        // Restarts each tween in the active ring.
        for (int i = currentCountColors -1; i >= 0 ; i--)
        {
            tweensColor[i].ResetToBeginning();
            tweensColor[i].PlayForward();
        }
    } 

    public void SetColor(Color _color)
    {
        // Only the tweens used by the last ring are stopped.
        for(int i= currentCountColors -1;i>=0;i--)
            tweensColor[i].enabled=false;

        _color.a = spriteRenderer.color.a;
        spriteRenderer.color = _color;
    }

    public void SetColors(Color[] colors)
    {
        if (colors.Length == 1)
        {
            SetColor(colors[0]);
            return;
        }

        // A list of more than five colours is refused, and the current ring keeps running.
        if (colors.Length > 5)
        {
            Debug.LogError("Max 5");
            return;
        }

        currentCountColors = colors.Length;

        // Tween i blends colour i into colour i+1, and the last tween wraps back. For example,
        // colours A, B, C give A to B, B to C, and C to A.
        for(int i=0;i<currentCountColors -1;i++)
        {
            tweensColor[i].from = colors[i];
            tweensColor[i].to = colors[i + 1];
        }
        tweensColor[currentCountColors -1].from = colors[currentCountColors - 1];
        tweensColor[currentCountColors - 1].to = colors[0];

        Repeat();
    }

    void Start ()
    {
   
    }

    void Update ()
    {
       
    }

    void EndTween(int num)
    {
        // EndTween_k passes k+1, so only the end of the ring's last tween restarts the cycle. With
        // three colours, that is EndTween_2.
        if (num == currentCountColors)
            Repeat();
    }

    public void EndTween_0()
    {
        EndTween(1);
    }

    public void EndTween_1()
    {
        EndTween(2);
    }

    public void EndTween_2()
    {
        EndTween(3);
    }

    public void EndTween_3()
    {
        EndTween(4);
    }

    public void EndTween_4()
    {
        EndTween(5);
    }
}
