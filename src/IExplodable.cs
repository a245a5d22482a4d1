/*
 * Contract for objects that can be told to explode, with no arguments.
 */
using UnityEngine;

public interface IExplodable 
{
	void Explode ();
}
