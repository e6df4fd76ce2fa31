/*
 * Empty MonoBehaviour component with no fields; its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class Edge :MonoBehaviour
{
	public Edge ()
	{
	}

	void Start(){
	}

	void Update(){
	}
}
