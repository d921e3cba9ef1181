/*
 * Extends MonoSingleton for this type; its Init override is empty and runs no setup.
 */
using Core.Utils;
using UnityEngine;
public class BackgroundManager : MonoSingleton<BackgroundManager> {
	protected override void Init () {
	}
}
