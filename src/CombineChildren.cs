/*
 * Merges the meshes of this object and all its children, inactive ones included, into one new mesh
 * on this object at Awake, then hides the children. Passing false to CombineMeshes keeps one
 * submesh per source filter, so the materials gathered in the same loop order line up with them.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	public bool castShadow = false;
	public bool receiveShadow = false;
	public bool generateTriangleStrips = true;

	void Awake () {

		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>(true);
		CombineInstance[] combiners = new CombineInstance[filters.Length];

        int i = 0;
        List<Material> matList = new List<Material>();
        while (i < filters.Length) {
            combiners[i].mesh = filters[i].sharedMesh;
            // Maps each child mesh from its own space into this object's local space.
            combiners[i].transform = transform.worldToLocalMatrix * filters[i].transform.localToWorldMatrix;
            if (filters[i].gameObject != gameObject) filters[i].gameObject.active = false;
            matList.Add(filters[i].GetComponent<Renderer>().material);
            i++;
        }


		if (!gameObject.GetComponent<MeshFilter>()) {gameObject.AddComponent<MeshFilter>();}
		if (!gameObject.GetComponent<MeshRenderer>()) {gameObject.AddComponent<MeshRenderer>();}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combiners, false);

        GetComponent<Renderer>().materials = matList.ToArray(); 
	}
}
