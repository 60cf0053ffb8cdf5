/*
 * Extension methods telling whether an Animator's controller has a parameter, found by a linear
 * scan of its parameters and matched by exact, case-sensitive name or by name hash.
 */
using UnityEngine;

public static class AnimatorExtensions
{
	public static bool ContainsParam(this Animator animator, string name)
	{
		foreach (AnimatorControllerParameter param in animator.parameters)
		{
			if (param.name.Equals(name))
			{
				return true;
			}
		}
		return false;
	}

	public static bool ContainsParam(this Animator animator, int nameHash)
	{
		foreach (AnimatorControllerParameter param in animator.parameters)
		{
			if (param.nameHash == nameHash)
			{
				return true;
			}
		}
		return false;
	}
}
