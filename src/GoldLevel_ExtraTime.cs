/*
 * Declares GoldLevel_ExtraTime, a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class GoldLevel_ExtraTime : MonoBehaviour {
}
