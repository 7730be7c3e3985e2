using UnityEngine;

// Beside the Piano: splits the slime into one vertical strip per key (left to right, as the mesh
// lies in the world) and reports each frame which keys have a vertex under a finger.
public class VertexValueHelper : MonoBehaviour
{
	public bool[] arrayIsPressed;

	Vector3[] mappedVertices;
	int[] keyOfVertex;

	public void VVH_LateUpdate()
	{
		MeshDeformer md = MeshDeformer.Instance;
		// The strips are measured again whenever the deformer is given a new mesh (Init).
		if (mappedVertices != md.displacedVertices)
			MapKeys(md);

		for (int k = 0; k < arrayIsPressed.Length; k++)
			arrayIsPressed[k] = false;
		for (int i = 0; i < keyOfVertex.Length; i++)
		{
			if (md.isVertexUnderFinger[i])
				arrayIsPressed[keyOfVertex[i]] = true;
		}
	}

	void MapKeys(MeshDeformer md)
	{
		mappedVertices = md.displacedVertices;
		arrayIsPressed = new bool[GetComponent<Piano>().sounds.Length];
		keyOfVertex = new int[mappedVertices.Length];

		float minX = float.MaxValue, maxX = float.MinValue;
		float[] x = new float[mappedVertices.Length];
		for (int i = 0; i < x.Length; i++)
		{
			x[i] = md.transform.TransformPoint(mappedVertices[i]).x;
			minX = Mathf.Min(minX, x[i]);
			maxX = Mathf.Max(maxX, x[i]);
		}
		for (int i = 0; i < x.Length; i++)
		{
			int key = Mathf.FloorToInt((x[i] - minX) / (maxX - minX) * arrayIsPressed.Length);
			keyOfVertex[i] = Mathf.Clamp(key, 0, arrayIsPressed.Length - 1);
		}
	}
}
