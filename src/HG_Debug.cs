/*
 * Editor helper that holds the current level number and restyles stored level objects. Awake
 * registers the static Instance and writes LEVEL into the saved current-level preference.
 * FixTriangles runs from the inspector context menu. It loads HG_Level_1 through HG_Level_200,
 * skips any that fail to load, and shows each level's water spawn and glasses. It then resets
 * sprite, colour and tiling on each renderer, chosen by the first four letters of the renderer's
 * name.
 */
using UnityEngine;

public class HG_Debug : MonoBehaviour {

    public static HG_Debug Instance;

    [Header("Level")]
    public int LEVEL;

    [Header("Levels And Items")]
    public GameObject levels;
    public GameObject items;

    [Header("Circle Dinamic Fix")]

    [Header("Fix")]
    public Sprite spriteDinamicTriangle;
    public Sprite spriteStaticTriangle;
    public Sprite spriteDefault;
    public Color colorHint;
    public Sprite spriteDinamicCube;
    public Sprite spriteStaticCube;
    public Sprite spriteDinamicCircle;
    public Sprite spriteStaticCircle;
    public Sprite spriteStaticPlatform;

    public GameObject glassPrefab;
	
	void Awake ()
    {
        Instance = this;

        // Every Awake overwrites whatever value is already saved under this key.
        PlayerPrefs.SetInt("HG_Controller_CurrentLevel",LEVEL);
    }

    [ContextMenu("FixTriangles")]
    public void FixTriangles()
    {
        // An index with no loaded object is skipped, so gaps in the numbering are harmless.
        for(int i=1;i<=200;i++)
        {
            GameObject lvl = ResourcesLoader.LoadGameObject("HG_Level_" + i);
            if (lvl == null)
                continue;

            Transform tr = lvl.GetComponent<HG_Level>().waterSpawn.transform;
            Transform lt = lvl.GetComponent<HG_Level>().waterSpawn.transform.GetChild(0);
            // Only reports the level number when the water spawn's first child is not at its
            // parent's origin; nothing is moved.
            if (lt.localPosition != Vector3.zero)
                Debug.Log(i);
            lvl.GetComponent<HG_Level>().waterSpawn.gameObject.SetActive(true);
            lvl.GetComponent<HG_Level>().waterSpawn.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0.2f,0.2f,0.6f,0.7f);

            lvl.GetComponent<HG_Level>().glass.gameObject.SetActive(true);
            if(lvl.GetComponent<HG_Level>().glass2!=null)
                lvl.GetComponent<HG_Level>().glass2.gameObject.SetActive(true);

            SpriteRenderer[]sprs = (lvl.transform.GetComponentsInChildren<SpriteRenderer>());
            for(int j=0;j<sprs.Length;j++)
            {
                // Names shorter than five characters are skipped, which also keeps the four-letter
                // Substring calls below in range.
                if (sprs[j].name.Length < 5)
                    continue;
                // Each renderer that passes the name check is reset to white first, so only the
                // Hint renderers end up tinted.
                sprs[j].color = Color.white;

                if (sprs[j].name.Substring(0, 4) == "Hint")
                {
                    sprs[j].color = colorHint;
                    sprs[j].size = new Vector2(1,1);
                }                

                if (sprs[j].name.Substring(0, 4) == "Cube")
                {
                    if (sprs[j].GetComponent<Rigidbody2D>() != null)
                        sprs[j].sprite = spriteDinamicCube;
                    else
                        sprs[j].sprite = spriteStaticCube;

                    // An object already at scale 0.2 by 0.2 keeps its new sprite but is not
                    // converted to tiling. The continue also skips the later name checks, which a
                    // Cube name cannot match anyway.
                    if (sprs[j].transform.localScale.x == 0.2f && sprs[j].transform.localScale.y == 0.2f)
                        continue;

                    sprs[j].drawMode = SpriteDrawMode.Tiled;
                    // The scale is moved into the tiled size as scale divided by 0.2 times 5.12.
                    // For example, scale (0.4, 0.2) gives size (10.24, 5.12). The box collider
                    // takes the same size before the scale is reset to 0.2.
                    sprs[j].GetComponent<SpriteRenderer>().size = new Vector2(sprs[j].transform.localScale.x / 0.2f * 5.12f, sprs[j].transform.localScale.y / 0.2f * 5.12f);
                    if (sprs[j].GetComponent<BoxCollider2D>() != null)
                        sprs[j].GetComponent<BoxCollider2D>().size = sprs[j].GetComponent<SpriteRenderer>().size;
                    sprs[j].transform.localScale = Vector3.one *0.2f;


                }

                if (sprs[j].name.Substring(0, 4) == "Plat")
                {
                    sprs[j].sprite = spriteStaticPlatform;

                    // Platforms get the same scale-to-tiling conversion as cubes, but they always
                    // use the static sprite.
                    if (sprs[j].transform.localScale.x == 0.2f && sprs[j].transform.localScale.y == 0.2f)
                        continue;

                    sprs[j].drawMode = SpriteDrawMode.Tiled;
                    sprs[j].GetComponent<SpriteRenderer>().size = new Vector2(sprs[j].transform.localScale.x / 0.2f * 5.12f, sprs[j].transform.localScale.y / 0.2f * 5.12f);
                    if (sprs[j].GetComponent<BoxCollider2D>() != null)
                        sprs[j].GetComponent<BoxCollider2D>().size = sprs[j].GetComponent<SpriteRenderer>().size;
                    sprs[j].transform.localScale = Vector3.one * 0.2f;

                }

                // Both prefixes are matched, so a renderer named with either one gets a circle
                // sprite; having a Rigidbody2D selects the dynamic one.
                if (sprs[j].name.Substring(0, 4) == "Circ" || sprs[j].name.Substring(0, 4) == "Cric")
                {
                    if (sprs[j].GetComponent<Rigidbody2D>() != null)
                        sprs[j].sprite = spriteDinamicCircle;
                    else
                        sprs[j].sprite = spriteStaticCircle;

                    // Clears the world rotation.
                    sprs[j].transform.rotation = Quaternion.identity;

                   
                }
            }
        }
    }
}
