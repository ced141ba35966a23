/*
 * Stores one public integer value on the GameObject it is attached to.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Networking;

public class ItemValue : MonoBehaviour
{
	public int QandA_ItemValue;
}
