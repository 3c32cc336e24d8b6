/*
 * Stores Action delegates by string key in a Hashtable. Add chains a new delegate onto any
 * existing one for that key, and Run invokes the chain only if one is stored.
 */
using System;
using System.Collections;


public class CallBackInfo
{
	private Hashtable callbacks = new Hashtable ();

	public void Set (string key, Action value)
	{
		callbacks [key] = value;
	}
	
	public Action Get (string key)
	{
		return (Action)callbacks [key];
	}
	
	public void Add (string key, Action value)
	{
		Set (key, (Action)Delegate.Combine (Get (key), value));
	}
	
	public void Run (string key)
	{
		Action v = (Action)callbacks [key];
		if (v != null) {
			v ();
		}
	}
}
