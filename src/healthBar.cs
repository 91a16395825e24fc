using UnityEngine;
using System;

public class healthBar : MonoBehaviour
{
	public int health = 100;
	
	// takes the damage sent on a crash, down to 0
	void customHit(int damage)
	{
		health = Math.Max(health - damage, 0);
	}
}
