/*
 * Declares a MonoBehaviour component with no members; only its type exists to attach.
 */
using Core.Audio;
using UnityEngine;
public class CoinCollectable : MonoBehaviour {
}
