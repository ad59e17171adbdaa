/*
 * Lists three awaiter states; Pending is zero, so it is the default.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace ET
{
	public enum AwaiterStatus
	{
		Pending = 0,
		Succeeded,
		Faulted,
	}
}
