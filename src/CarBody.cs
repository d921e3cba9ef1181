/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using UnityEngine;
public class CarBody : MonoBehaviour {
}
