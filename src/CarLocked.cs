/*
 * Inspector data describing a car's lock state, price and index.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour
{
	public bool carLocked;
	public int carPrice;
	public int carIndex;
}
