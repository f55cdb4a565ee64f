/*
 * Holds a sprite array loaded from Resources and looks sprites up by name. SetSprite turns an
 * asset path such as "Assets/Resources/UI/num.png" into "UI/num", loads every sprite there and
 * clears the name index; GetSprite rebuilds the index on first use and logs and returns null for
 * unknown names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

public class SpriteManager : MonoBehaviour
{
	public		UnityEngine.Texture2D	texture;
	Dictionary<string, int>		spriteKey;
	public		Sprite[]		spriteList;
	
	public void SetSprite( string setPath )
	{
		setPath	= setPath.Replace( ".png", string.Empty );
		setPath	= setPath.Replace( "Assets/Resources/", string.Empty );
		
		Sprite[]	list	= Resources.LoadAll<Sprite>( setPath );
		
		spriteList	= new Sprite[ list.Length ];
		spriteKey	= null;
		int		count	= -1;
		foreach( Sprite s in list )
		{
			count ++;
			spriteList[ count ]	= s;
		}
	}
	
	public Sprite GetSprite( string spriteName )
	{
		if( spriteKey == null )
		{
			spriteKey	= new Dictionary<string, int>();
			int	max	= spriteList.Length;
			for( int i = 0; i < max; i ++ )
			{
				// With duplicate names the last index wins.
				spriteKey[ spriteList[ i ].name ]	= i;
			}
		}
		if( ! spriteKey.ContainsKey( spriteName ) )
		{
			L2.Debug.LogError( "「" + spriteName + "」が見つかりません" );
			return null;
		}
		return spriteList[ spriteKey[ spriteName ] ];
	}
}
