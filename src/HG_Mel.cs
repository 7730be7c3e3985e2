/*
 * Colours a set of part renderers after randomly removing some. Each part that is examined is
 * destroyed with a one-in-three chance, and the part after a destroyed one is skipped, so two
 * neighbours are never both removed.
 */
using UnityEngine;

public class HG_Mel : MonoBehaviour {
    public SpriteRenderer[] parts;

    public void Init(Color _color)
    {
        RandomDestroy();

        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] != null)
                parts[i].color = _color;
        }
    }

    void RandomDestroy()
    {
        for(int i=0;i< parts.Length;i++)
        {
            if(Random.Range(0, 3)==0)
            {
                Destroy(parts[i].gameObject);
                i++;
                continue;
            }
        }
    }
}
