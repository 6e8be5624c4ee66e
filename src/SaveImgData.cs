/*
 * Plain container holding one byte array in Data.
 */
using UnityEngine;

public class SaveImgData 
{
	public byte[] Data;
}
