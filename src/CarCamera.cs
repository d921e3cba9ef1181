/*
 * A MonoBehaviour whose Start and Update hooks are both empty, so neither does work.
 */
using UnityEngine;
public class CarCamera : MonoBehaviour {
	void Start()
	{
	}
	void Update () {
	}
}
