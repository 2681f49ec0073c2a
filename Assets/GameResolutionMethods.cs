/*
 * Maps each GameResolution value to its pixel width and height, and maps an exact width and height
 * pair back to a GameResolution. The GetWidth and GetHeight extensions are the only place these
 * numbers are defined, and the other methods compare against them. The lowest resolution,
 * 1024x576, serves both as the minimum a window may have and as the fallback for unrecognised
 * sizes.
 */
using UnityEngine;

public static class GameResolutionMethods {
	public const float MAX_ASPECT_RATIO_SUPPORTED = 2.37f; // 21:9
	public const float MIN_ASPECT_RATIO_SUPPORTED = 1.333f; // 4:3


	/// <summary>
	/// True when either dimension falls below 1024x576. For example, 1280x500 counts as broken
	/// because 500 &lt; 576, even though its width passes.
	/// </summary>
	public static bool IsResolutionBroken(int width, int height) {
		return width < GetWidth(GetLowestResolution()) || height < GetHeight(GetLowestResolution());
	}

	private static GameResolution GetLowestResolution() {
		return GameResolution.RES_1024_576;
	}

	public static GameResolution GetStartingWindowedResolution() {
		return GetLowestResolution();
	}

	/// <summary>
	/// Any value without a case here logs an error and returns -1, so each GameResolution member
	/// needs a case here and in GetHeight.
	/// </summary>
	public static int GetWidth(this GameResolution gameResolution) {
		switch (gameResolution) {
			case GameResolution.RES_1280_720:	return 1280;
			case GameResolution.RES_1366_768:  	return 1366;
			case GameResolution.RES_1600_900:  	return 1600;
			case GameResolution.RES_1920_1080:  return 1920;
			case GameResolution.RES_2560_1440: 	return 2560;
			case GameResolution.RES_3840_2160: 	return 3840;
			case GameResolution.RES_1152_648: 	return 1152;
			case GameResolution.RES_1024_576: 	return 1024;
			// 1920x823 and 3840x1646 share their widths with 16:9 entries, so a width alone does
			// not identify a resolution.
			case GameResolution.RES_1920_823: 	return 1920;
			case GameResolution.RES_3840_1646: 	return 3840;
		}
		Debug.LogError("Resolution not handled!");
		return -1;
	}

	public static int GetHeight(this GameResolution gameResolution) {
		switch (gameResolution) {
			case GameResolution.RES_1280_720:	return 720;
			case GameResolution.RES_1366_768:  	return 768;
			case GameResolution.RES_1600_900:  	return 900;
			case GameResolution.RES_1920_1080:  return 1080;
			case GameResolution.RES_2560_1440: 	return 1440;
			case GameResolution.RES_3840_2160: 	return 2160;
			case GameResolution.RES_1152_648: 	return 648;
			case GameResolution.RES_1024_576: 	return 576;
			case GameResolution.RES_1920_823: 	return 823;
			case GameResolution.RES_3840_1646: 	return 1646;
		}
		Debug.LogError("Resolution not handled!");
		return -1;
	}


	/// <summary>
	/// Only an exact pair matches. 1920x1080 returns RES_1920_1080, while 1921x1080 falls through
	/// every check.
	/// </summary>
	public static GameResolution GetGameResolutionFromResolution(int width, int height) {
		if (width == GetWidth(GameResolution.RES_1024_576) && height == GetHeight(GameResolution.RES_1024_576)) {
			return GameResolution.RES_1024_576;
		}
		if (width == GetWidth(GameResolution.RES_1152_648) && height == GetHeight(GameResolution.RES_1152_648)) {
			return GameResolution.RES_1152_648;
		}
		if (width == GetWidth(GameResolution.RES_1280_720) && height == GetHeight(GameResolution.RES_1280_720)) {
			return GameResolution.RES_1280_720;
		}
		if (width == GetWidth(GameResolution.RES_1366_768) && height == GetHeight(GameResolution.RES_1366_768)) {
			return GameResolution.RES_1366_768;
		}
		if (width == GetWidth(GameResolution.RES_1600_900) && height == GetHeight(GameResolution.RES_1600_900)) {
			return GameResolution.RES_1600_900;
		}
		if (width == GetWidth(GameResolution.RES_1920_1080) && height == GetHeight(GameResolution.RES_1920_1080)) {
			return GameResolution.RES_1920_1080;
		}
		if (width == GetWidth(GameResolution.RES_2560_1440) && height == GetHeight(GameResolution.RES_2560_1440)) {
			return GameResolution.RES_2560_1440;
		}
		if (width == GetWidth(GameResolution.RES_3840_2160) && height == GetHeight(GameResolution.RES_3840_2160)) {
			return GameResolution.RES_3840_2160;
		}
		if (width == GetWidth(GameResolution.RES_1920_823) && height == GetHeight(GameResolution.RES_1920_823)) {
			return GameResolution.RES_1920_823;
		}
		if (width == GetWidth(GameResolution.RES_3840_1646) && height == GetHeight(GameResolution.RES_3840_1646)) {
			return GameResolution.RES_3840_1646;
		}else{
			return GetStartingWindowedResolution();
		}
	}
}
