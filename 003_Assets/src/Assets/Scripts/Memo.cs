/*
 * An empty Unity component; its Start and Update hooks contain no code.
 */
using UnityEngine;

public class Memo : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
