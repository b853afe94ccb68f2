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
		// Reading .mesh on a MeshFilter can hand back a per-object copy, which affects this
		// comparison.
		print(t1.GetComponent<MeshFilter>().mesh == t2.GetComponent<MeshFilter>().mesh);
	}


	public void Update()
	{
		Debug.DrawRay(t1.position, t1.TransformDirection(local_dir), Color.red);
	}
}
