using UnityEngine;

[ExecuteInEditMode]
public class PrintDist : MonoBehaviour
{
    public Transform t1;
	public Transform t2;
	public Vector3 local_dir;

    [ContextMenu("PrintDistance")]
    public void PrintDistance()
    {
       Debug.Log( Vector3.Distance(t1.position, t2.position));
    }


	[ContextMenu("CheckMesh")]
	public void CheckMesh()
	{
		// sharedMesh is the mesh asset itself; .mesh would hand back a per-object copy.
		print(t1.GetComponent<MeshFilter>().sharedMesh == t2.GetComponent<MeshFilter>().sharedMesh);
	}


	public void Update()
	{
		Debug.DrawRay(t1.position, t1.TransformDirection(local_dir), Color.red);
	}
}
