/*
 * Holds a level's integer rows and its achievement target strings, keeping both array references
 * exactly as passed.
 */
using UnityEngine;

public struct SetStruct{
	
		
	 
	public int[][] levelData;
	public string[] acheivementTargets;
	
	public SetStruct(	int[][] levelData,
						string[] acheivementTargets
					 ){
		
		
		this.levelData = levelData;
		this.acheivementTargets = acheivementTargets;
	}
	
}
