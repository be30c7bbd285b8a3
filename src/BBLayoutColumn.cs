/*
 * Holds one assignable BBLayoutPage reference and has no behaviour of its own.
 */
using UnityEngine;

public class BBLayoutColumn : MonoBehaviour {

	public BBLayoutPage page;
}
