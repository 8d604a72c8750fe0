/*
 * Bit flags for when a member is ignored. Combine Serializing and Deserializing to ignore it both
 * ways.
 */
using System;

namespace LitJson
{
	[Flags]
	public enum JsonIgnoreWhen
	{
		Never			= 0,
		Serializing		= 1,
		Deserializing	= 2
	}
}
