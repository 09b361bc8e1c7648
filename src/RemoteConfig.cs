/*
 * Declares RemoteConfig, adding no members to what RemoteConfigTech provides.
 */
using UnityEngine;

public class RemoteConfig : RemoteConfigTech {
}
