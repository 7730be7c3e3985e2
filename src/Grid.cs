/*
 * Builds a cloth-simulated mesh from saved MeshSettings. Awake caches the renderer, Cloth and
 * MeshDeformer and publishes Instance. Generate copies the transform and mesh data, then sets up
 * the deformer, cloth and collider, leaving cloth and deformer disabled. ClothActivate_Cor turns
 * them back on after waiting for two ends of frame.
 */
using UnityEngine;
using System.Collections;

public class Grid : MonoBehaviour
{
	public static Grid Instance;

	private SkinnedMeshRenderer smr;
	private Cloth cloth;
	private MeshDeformer meshDeformer;

	void Awake()
	{
		Instance=this;
		smr=GetComponent<SkinnedMeshRenderer>();
		cloth=GetComponent<Cloth>();
		meshDeformer=GetComponent<MeshDeformer>();
	}

	public void Generate(MeshSettings meshSettings)
	{
		transform.position=meshSettings.tr_position;
		transform.rotation=meshSettings.tr_rotation;
		transform.localScale=meshSettings.tr_scale;

		Mesh mesh=new Mesh();
		mesh.vertices=meshSettings.mesh.vertices;
		mesh.uv=meshSettings.mesh.uv;

		mesh.tangents=meshSettings.mesh.tangents;
		mesh.triangles=meshSettings.mesh.triangles;
		mesh.RecalculateNormals();

		meshDeformer.isVertexBorder=meshSettings.isVertexBorder;

		smr.sharedMesh=mesh;
		
		// Init runs only after isVertexBorder and the new shared mesh are in place.
		meshDeformer.Init();

		cloth.enabled=true;
		cloth.coefficients=meshSettings.csc;
		cloth.enabled=false;
		meshDeformer.enabled=false;

		AddBoxCollider(meshSettings.boxColliderCenter,meshSettings.boxColliderSize);
	}

	/// <summary>
	/// Reuses an existing BoxCollider, so repeated Generate calls never add a second one.
	/// </summary>
	private void AddBoxCollider(Vector3 _center,Vector3 _size)
	{
		BoxCollider bx=GetComponent<BoxCollider>();
		if (bx==null)
		{
			bx=gameObject.AddComponent<BoxCollider>();
		}
		bx.center=_center;
		bx.size=_size;
	}

	//ClothActivate_Cor
	public IEnumerator ClothActivate_Cor()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		cloth.enabled=true;
		meshDeformer.enabled=true;
	}
}
