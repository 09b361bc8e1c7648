/*
 * Three picture stages: new, downloading, available.
 */
using UnityEngine;


public enum PictureStatus
{
	New,
	Downloading,
	Available
}
