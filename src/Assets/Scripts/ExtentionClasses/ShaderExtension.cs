/*
 * Caches global shader inputs for fog, a base warp, an additional warp with an optional straight
 * line section, and camera matrices, and writes them with Shader.SetGlobal calls. The fog texture,
 * fog alpha and warp state setters act only on a change; the rest upload on every call. Warp
 * setters store raw coefficients, then recompute the uploaded vectors, scaling x and y by the
 * square of the quad term. The current WarpState decides whether the additional warp's distances
 * are sent as set or as 500.
 */
using UnityEngine;

public static class ShaderExtension
{
	public const float InvisibleZ = 500f;

	private static Texture fogZeroTexture = null;

	private static Texture fogOneTexture = null;

	/// <summary>
	/// Cached values start at 0 and null, so a first SetFogAlpha(0) or a first null texture uploads
	/// nothing.
	/// </summary>
	private static float fogAlpha = 0f;

	/// <summary>
	/// Converted from Vector2.zero, so z and w start at 0; with a zero quad term _Warp stays zero
	/// until SetWarp sets one.
	/// </summary>
	private static Vector4 warpParameters = Vector2.zero;

	private static Vector4 addWarpParameters = Vector3.zero;

	private static float addLineWarpDistance = 500f;

	private static WarpState currentWarpState = WarpState.SimpleWarp;

	public static void SetFogZeroTexture(Texture texture)
	{
		if (fogZeroTexture != texture)
		{
			fogZeroTexture = texture;
			Shader.SetGlobalTexture("_GradientFogTexture", fogZeroTexture);
		}
	}

	public static void SetFogOneTexture(Texture texture)
	{
		if (fogOneTexture != texture)
		{
			fogOneTexture = texture;
			Shader.SetGlobalTexture("_GradientFogTexture1", fogOneTexture);
		}
	}

	public static void SetFogAlpha(float alpha)
	{
		if (fogAlpha != alpha)
		{
			fogAlpha = alpha;
			Shader.SetGlobalFloat("_FogTextureLerp", fogAlpha);
		}
	}

	public static void SetFogRange(float start, float distance)
	{
		Shader.SetGlobalFloat("_StartFogDistance", start);
		Shader.SetGlobalFloat("_FogDistance", distance);
	}

	private static float AddWarpLength
	{
		get
		{
			return addLineWarpDistance - addWarpParameters.z;
		}
	}

	public static Vector4 WarpParameters
	{
		get
		{
			return warpParameters;
		}
	}

	public static Vector4 AddWarpParameters
	{
		get
		{
			return addWarpParameters;
		}
	}

	/// <summary>
	/// Coefficients as uploaded: SetWarp(0.002, -0.001, 2) gives (0.008, -0.004).
	/// </summary>
	public static Vector2 ActualWarpParameters
	{
		get
		{
			Vector2 result = warpParameters;
			result.x *= warpParameters.w * warpParameters.w;
			result.y *= warpParameters.w * warpParameters.w;
			return result;
		}
	}

	public static Vector3 ActualAddWarpParameters
	{
		get
		{
			Vector3 result = addWarpParameters;
			result.x *= addWarpParameters.w * addWarpParameters.w;
			result.y *= addWarpParameters.w * addWarpParameters.w;
			// The start distance becomes 500 when only the simple warp runs or the line section
			// has no length.
			if (currentWarpState == WarpState.SimpleWarp || (currentWarpState == WarpState.AddWarpWithLine && AddWarpLength <= 0f))
			{
				result.z = 500f;
			}
			return result;
		}
	}

	private static LineWarpParams ActualAddLineWarpParameters
	{
		get
		{
			LineWarpParams result = default(LineWarpParams);
			result.warp = Vector3.zero;
			result.warp.z = addLineWarpDistance;
			result.shift = Vector2.zero;
			float addWarpLength = AddWarpLength;
			// For the curve a·(z − start)² of AddWarpPointAtZ, shift is its offset a·L² and warp
			// its slope 2·a·L at the line distance, so the line continues the curve without a
			// kink. Otherwise the slopes stay zero and warp.z is 500.
			if (addWarpLength > 0f && currentWarpState == WarpState.AddWarpWithLine)
			{
				Vector2 actualAddWarpParameters = ActualAddWarpParameters;
				result.warp.x = 2f * actualAddWarpParameters.x * addWarpLength;
				result.warp.y = 2f * actualAddWarpParameters.y * addWarpLength;
				result.shift.x = actualAddWarpParameters.x * addWarpLength * addWarpLength;
				result.shift.y = actualAddWarpParameters.y * addWarpLength * addWarpLength;
			}
			else
			{
				result.warp.z = 500f;
			}
			return result;
		}
	}

	private static void PushWarpParameters()
	{
		Shader.SetGlobalVector("_Warp", ActualWarpParameters);
	}

	private static void PushAddWarpParameters()
	{
		Shader.SetGlobalVector("_AddWarp", ActualAddWarpParameters);
		Shader.SetGlobalVector("_AddLineWarp", ActualAddLineWarpParameters.warp);
		Shader.SetGlobalVector("_AddLineShift", ActualAddLineWarpParameters.shift);
	}

	public static void SetWarp(float x, float y, float quad)
	{
		warpParameters.x = x;
		warpParameters.y = y;
		warpParameters.w = quad;
		PushWarpParameters();
	}

	public static void SetAddWarp(float x, float y, float quad)
	{
		addWarpParameters.x = x;
		addWarpParameters.y = y;
		addWarpParameters.w = quad;
		PushAddWarpParameters();
	}

	public static void SetAddWarp(float x, float y)
	{
		// Keeps the quad term from the last call.
		SetAddWarp(x, y, addWarpParameters.w);
	}

	public static void SetAddWarpDistance(float z)
	{
		addWarpParameters.z = z;
		PushAddWarpParameters();
	}

	public static void SetAddLineWarpDistance(float z)
	{
		addLineWarpDistance = z;
		PushAddWarpParameters();
	}

	private static Vector3 AddWarpPointAtZ(float z)
	{
		Vector3 actualAddWarpParameters = ActualAddWarpParameters;
		float num = z - actualAddWarpParameters.z;
		Vector3 result;
		result.x = actualAddWarpParameters.x * num * num;
		result.y = actualAddWarpParameters.y * num * num;
		result.z = z;
		return result;
	}

	public static float DecreaseAddLineWarpDistanceBy(float dz)
	{
		Vector3 vector = AddWarpPointAtZ(addLineWarpDistance);
		Vector3 vector2 = AddWarpPointAtZ(addLineWarpDistance - dz);
		Vector3 vector3 = vector - vector2;
		float magnitude = vector3.magnitude;
		addLineWarpDistance -= dz * dz / magnitude;
		PushAddWarpParameters();
		return addLineWarpDistance;
	}

	public static void SetWarpState(WarpState state)
	{
		// Only the additional warp depends on the state, so only it is uploaded again.
		if (currentWarpState != state)
		{
			currentWarpState = state;
			PushAddWarpParameters();
		}
	}

	public static void SetCameraToWorldMatrix(Matrix4x4 matrix)
	{
		Shader.SetGlobalMatrix("_Cam2World", matrix);
	}

	public static void SetWorldToCameraMatrix(Matrix4x4 matrix)
	{
		Shader.SetGlobalMatrix("_World2Cam", matrix);
	}

	public enum WarpState
	{
		SimpleWarp = 0,
		AddWarp = 1,
		AddWarpWithLine = 2
	}

	private struct LineWarpParams
	{
		public Vector3 warp;

		public Vector2 shift;
	}
}
