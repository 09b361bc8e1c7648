/*
 * Static slots for the shared game and scene managers, read as og.GameMgr, plus four sorting
 * layers.
 */
using UnityEngine;

public static class og {
	public static GameMgr GameMgr;
	public static OGSceneMgr SceneMgr;
}

public static class ogs{
    public static GameMgrSample GameMgr;
    public static OGSceneMgr SceneMgr;
}

public enum SORTING_LAYER {
	DEFAULT,
	UI,
	POPUP,
	NOTIFICATION
};
