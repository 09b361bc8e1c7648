using UnityEngine;

// OGAdMgr
public delegate void OGAdMgrDelegate ();

// OGIap
public delegate void OGIapDelegate (string productId, bool isSuccess);
