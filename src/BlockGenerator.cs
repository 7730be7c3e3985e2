/*
 * Builds one ring of the tower as a GameObject. GenerateBlock splits the circle into angle units,
 * and AddPart fills it part by part until restUnitFill reaches zero. Each part's type comes from
 * GetRandomIndex using the caller's weights, and its size comes from typePart_Properties.
 * Non-empty parts become meshes through MeshGenerator and are registered with the prefab's
 * HelixBlock. partsList and restUnitFill are shared fields reset at the start of each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockGenerator : MonoBehaviour
{
    public static BlockGenerator Instance;

    [Header("Part Settings")]
    public TypePart_Properties[] typePart_Properties;

    [Header("Block Prefab")]
    public GameObject blockPrefab;

    public int restUnitFill;
    /// <summary>
    /// Angle covered by one unit; the circle holds 360 / anglePerUnit units, so a value of 10 gives
    /// 36 units.
    /// </summary>
    public int anglePerUnit;
    int tempInt;
    float tempFloat;

    List<Part> partsList = new List<Part>();

    /// <summary>
    /// Indexed by typePartIndex in the same order as typePart_Properties and the caller's chance
    /// weights: 0 empty, 1 basic, 2 death.
    /// </summary>
    TypePart[] typeParts = { TypePart.Empty, TypePart.Basic, TypePart.Death };

    /// <summary>
    /// Scratch ranges rebuilt on every GetRandomIndex call; the array needs at least as many
    /// entries as chance.
    /// </summary>
    public ChanceValuesForRandomize[] chanceValues;
    
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public GameObject GenerateBlock(float[] chance, PositionInfo posInfo)
    {
        partsList = new List<Part>();

        restUnitFill = 360 / anglePerUnit;

        // Every ring but the last starts with an empty part, giving it a gap; the last ring starts
        // with a basic part.
        if (posInfo != PositionInfo.Last)
        {
            AddPart(0, posInfo);
        }
        else
        {
            AddPart(1, posInfo);
        }

        // Each draw sees the type of the part added just before it.
        while (restUnitFill > 0)
        {
            tempInt = GetRandomIndex(chance, partsList[partsList.Count - 1].typePartIndex);
            AddPart(tempInt, posInfo);
        }


        GameObject resultObj = Instantiate(blockPrefab);
        HelixBlock helixBlock = resultObj.GetComponent<HelixBlock>();

        for (int i = 0; i < partsList.Count; i++)
        {
            // Empty parts get no mesh, so they stay as a gap in the ring.
            if (typePart_Properties[partsList[i].typePartIndex].typePart == TypePart.Empty)
            {
                continue;
            }

            GameObject obj = MeshGenerator.Instance.GenerateMesh(partsList[i]);
            obj.transform.SetParent(resultObj.transform);
            obj.transform.localPosition = Vector3.zero;

            obj.GetComponent<HelixPart>().parentBlock = helixBlock;
            helixBlock.partsInBlock.Add(obj.GetComponent<HelixPart>());
        }

        // The first ring always turns by 150 degrees; every other ring turns by a random angle.
        if(posInfo == PositionInfo.First)
        {
            resultObj.transform.Rotate(Vector3.up, 150f);
        }
       else
        {
            resultObj.transform.Rotate(Vector3.up, Random.Range(0f, 360f));
        }
        

        helixBlock.isLast = posInfo == PositionInfo.Last;

        return resultObj;
    }

    void AddPart(int _typePartIndex, PositionInfo posInfo)
    {
        Part newPart = new Part();

        newPart.typePartIndex = _typePartIndex;
        newPart.typePart = typeParts[newPart.typePartIndex];

        // The offset is the number of units still free before this part, so offsets count down:
        // with 36 units, a 5-unit first part sits at 36 and the next part at 31.
        newPart.angleOffsetUnit = restUnitFill;

        // The int overload of Random.Range excludes the max. The size is then clipped to what is
        // left, so the final part exactly closes the circle.
        newPart.angleUnit = Random.Range(typePart_Properties[newPart.typePartIndex].minAngleUnit, typePart_Properties[newPart.typePartIndex].maxAngleUnit);
        newPart.angleUnit = Mathf.Min(newPart.angleUnit, restUnitFill);

        restUnitFill -= newPart.angleUnit;

        partsList.Add(newPart);
    }

    /// <summary>
    /// Stacks the weights into ranges and returns the range a roll lands in. The previous part's
    /// type keeps only 30% of its weight, so repeats are rarer. With chance {0.7, 10, 3} and
    /// previous index 1, the ranges are [0,0.7), [0.7,3.7) and [3.7,6.7). A zero weight gives an
    /// empty range. A roll equal to the total, which the inclusive float Random.Range can return,
    /// matches nothing and falls through to a uniform pick.
    /// </summary>
    int GetRandomIndex(float[] chance,int prevTypeIndex)
    {
        for (int i = 0; i < chanceValues.Length; i++)
        {
            chanceValues[i].minValue = i == 0 ? 0 : chanceValues[i - 1].maxValue;
            
            if(i != prevTypeIndex)
            {
                chanceValues[i].maxValue = chanceValues[i].minValue + chance[i];
            }
            else
            {
                chanceValues[i].maxValue = chanceValues[i].minValue + chance[i] * 0.3f;
            }

        }
        
        float roll = Random.Range(0, chanceValues[chance.Length - 1].maxValue);
        for (int i = 0; i < chance.Length; i++)
        {
            if (roll >= chanceValues[i].minValue && roll < chanceValues[i].maxValue)
            {
                return i;
            }
        }

        return Random.Range(0, chance.Length);
    }
}

[System.Serializable]
public class Part
{
    public int angleUnit;
    public int angleOffsetUnit;

    public int typePartIndex;
    public TypePart typePart;
}

[System.Serializable]
public class TypePart_Properties
{
    public TypePart typePart;
    public int minAngleUnit;
    public int maxAngleUnit;

    public Material material;
}

[System.Serializable]
public class ChanceValuesForRandomize
{
    public float minValue;
    public float maxValue;
}
