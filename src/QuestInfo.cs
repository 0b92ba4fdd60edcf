/*
 * Declares QuestInfo, a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class QuestInfo : MonoBehaviour {
}
