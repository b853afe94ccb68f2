/*
 * Holds an AssetStorage reference assigned in the inspector.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public AssetStorage stor;
}
