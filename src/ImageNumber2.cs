/*
 * Lays out a number as digit sprites in the same way as ImageNumber, but fetches each digit and
 * comma sprite by name from a SpriteManager on every SetNumber instead of from a table built out
 * of a passed array. Awake prepares the template, the name stem and the pooled clones once,
 * guarded by Initialized, and SetNumber calls it itself if it has not run. The spriteManager field
 * has to be assigned before SetNumber. Layout also spreads the elements along z, one step per
 * placed digit or comma.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ImageNumber使用時にattach function使用不可問題回避のため造られた仕様なので
// ImageNumber使用時につくことがあれど、ImageNumber2使用上でImageNumberが使われることはない

public class ImageNumber2 : MonoBehaviour
{
	public SpriteManager		spriteManager;
	GameObject					numberBase;
	Transform					numberBaseTransform;
	Transform					TF;
	Transform					parentTransform;
	string						imageNameBase;
	public enum					Align{ Left, Center, Right, };
	public	Align				align;
	public float				numberWidth;
	public bool					comma;
	public float				commaWidth;

	/// <summary>
	/// Pools keyed 1..n without gaps, key 1 the leftmost digit, so Count serves as the highest key.
	/// </summary>
	Dictionary<int, GameObject>	numberObject	= new Dictionary<int, GameObject>();
	Dictionary<int, SpriteRenderer>	numberSprite	= new Dictionary<int, SpriteRenderer>();
	Dictionary<int, Transform>	numberTransform	= new Dictionary<int, Transform>();

	Dictionary<int, GameObject>	commaObject	= new Dictionary<int, GameObject>();
	Dictionary<int, SpriteRenderer>	commaSprite	= new Dictionary<int, SpriteRenderer>();
	Dictionary<int, Transform>	commaTransform	= new Dictionary<int, Transform>();
	GameObject					newObject;

	string[]					imageNumberSplited;
	bool						Initialized;
	public void Awake()
	{
		// Awake may be reached both from Unity and from SetNumber; the flag keeps a second call
		// from cloning again.
		if( Initialized ){ return; }
		TF					= this.transform;

		numberBaseTransform	= TF.Find( "NumberBase" );
		numberBase			= numberBaseTransform.gameObject;

		numberBase.SetActive( false );

		parentTransform		= TF.Find( "NumberParent" );


		//imageName取得
		imageNumberSplited	= numberBase.GetComponent<SpriteRenderer>().sprite.name.Split( '_' );
		// The stem is the sprite name minus its last underscore segment, e.g. "Score_Big_0" gives
		// "Score_Big".
		imageNameBase		= imageNumberSplited[ 0 ];
		for( int i = 1; i < imageNumberSplited.Length - 1; i ++ )
		{
			imageNameBase	+= "_" + imageNumberSplited[ i ];
		}

		// Five digit clones and, with comma on, one comma clone are made ahead; SetNumber grows
		// both pools as needed.
		for( int i = 1; i <= 5; i ++ )
		{
			newObject		= Instantiate( numberBase ) as GameObject;

			numberObject[ i ]	= newObject;

			numberSprite[ i ]	= newObject.GetComponent<SpriteRenderer>();
			numberTransform[ i ]= newObject.transform;

			numberTransform[ i ].parent			= parentTransform;
			numberTransform[ i ].localScale		= numberBaseTransform.localScale;
			numberTransform[ i ].localPosition	= numberBaseTransform.localPosition;
		}

		if( comma )
		{
			for( int i = 1; i <= 1; i ++ )
			{
				newObject		= Instantiate( numberBase ) as GameObject;

				commaObject[ i ]	= newObject;

				commaSprite[ i ]	= newObject.GetComponent<SpriteRenderer>();
				commaTransform[ i ]= newObject.transform;

				commaTransform[ i ].parent			= parentTransform;
				commaTransform[ i ].localScale		= numberBaseTransform.localScale;
				commaTransform[ i ].localPosition	= numberBaseTransform.localPosition;
			}
		}

		Initialized			= true;
	}

	string		setNumberString;
	int			setNumberLength;

	int			commaCount;
	int			zIndexCount;

	float		nowX;
	int			viewCommaCount;
	float		totalWidth;


	public void SetNumber( long setNumber = 0 )
	{
		if( ! Initialized ) Awake();

		setNumberString		= string.Empty + setNumber;
		setNumberLength		= setNumberString.Length;

		for( int i = 1; i <= setNumberLength; i ++ )
		{
			if( ! numberSprite.ContainsKey( i ) )
			{
				newObject		= Instantiate( numberBase ) as GameObject;

				numberObject[ i ]	= newObject;

				numberSprite[ i ]	= newObject.GetComponent<SpriteRenderer>();
				numberTransform[ i ]= newObject.transform;

				numberTransform[ i ].parent			= parentTransform;
				numberTransform[ i ].localScale		= numberBaseTransform.localScale;
				numberTransform[ i ].localPosition	= numberBaseTransform.localPosition;
			}
			// The sprite name is the stem, an underscore and the digit character, e.g.
			// "Score_Big_7"; a name the manager lacks yields null after it logs.
			numberSprite[ i ].sprite	= spriteManager.GetSprite( imageNameBase + "_" + setNumberString.Substring( i - 1, 1 ) );

			numberObject[ i ].SetActive( true );
		}
		// Hides clones left over from a longer earlier number.
		for( int i = setNumberLength + 1; i <= numberObject.Count; i ++ )
		{
			numberObject[ i ].SetActive( false );
		}


		if( comma )
		{
			viewCommaCount = 0;
			// Length 7 gives (7-1)/3 = 2 commas; lengths up to 3 give none.
			commaCount	= ( setNumberLength - 1 ) / 3;

			for( int i = 1; i <= commaCount; i ++ )
			{
				if( ! commaSprite.ContainsKey( i ) )
				{
					newObject		= Instantiate( numberBase ) as GameObject;

					commaObject[ i ]	= newObject;

					commaSprite[ i ]	= newObject.GetComponent<SpriteRenderer>();
					commaTransform[ i ]= newObject.transform;

					commaTransform[ i ].parent			= parentTransform;
					commaTransform[ i ].localScale		= numberBaseTransform.localScale;
					commaTransform[ i ].localPosition	= numberBaseTransform.localPosition;
				}
				// Every comma uses the sprite named stem_Comma.
				commaSprite[ i ].sprite	= spriteManager.GetSprite( imageNameBase + "_Comma" );

				commaObject[ i ].SetActive( true );
			}
		}
		// With comma off the comma pool is empty, so no key is visited.
		for( int i = commaCount + 1; i <= commaObject.Count; i ++ )
		{
			commaObject[ i ].SetActive( false );
		}

		// Each placed digit or comma takes the next z step, so no two share a depth.
		zIndexCount	= 0;

		switch( align )
		{
		case Align.Left:
			// The first digit's centre lands on x = 0 and each digit advances by numberWidth, with
			// z rising 0, 1, 2 from left to right.
			nowX	= - numberWidth / 2;
			for( int i = 1; i <= setNumberLength; i ++ )
			{
				nowX	+= numberWidth / 2;

				numberTransform[ i ].localPosition	= new Vector3( nowX, 0, zIndexCount );
				zIndexCount ++;

				nowX	+= numberWidth / 2;


				if( comma && setNumberLength >= 4 )
				{
					// A comma follows digit i when i equals the length modulo 3 (3 when divisible)
					// plus a multiple of 3; for length 5 that is after digit 2, giving 12,345,
					// while the match at digit 5 exceeds commaCount and is skipped.
					if( ( setNumberLength % 3 == 1 && i == 1 + 3 * viewCommaCount ) ||
					  ( setNumberLength % 3 == 2 && i == 2 + 3 * viewCommaCount ) ||
					  ( setNumberLength % 3 == 0 && i == 3 + 3 * viewCommaCount ) ||
					  false )
					{
						viewCommaCount ++;
						if( commaCount >= viewCommaCount )
						{
							nowX	+= commaWidth / 2;
							commaTransform[ viewCommaCount ].localPosition	= new Vector3( nowX, 0, zIndexCount );
							zIndexCount ++;
							nowX	+= commaWidth / 2;
						}
					}
				}
			}

			break;

		case Align.Center:
			// The span between the first and last digit centres plus the comma widths; starting at
			// minus half of it centres the row on x = 0, e.g. 5 digits of width 10 without commas
			// span 40 and sit from -20 to 20.
			totalWidth	= numberWidth * ( setNumberLength - 1 );
			if( comma )
			{
				totalWidth	+= commaCount * commaWidth;
			}
			nowX	= - totalWidth / 2 - numberWidth / 2;
			for( int i = 1; i <= setNumberLength; i ++ )
			{
				nowX	+= numberWidth / 2;

				numberTransform[ i ].localPosition	= new Vector3( nowX, 0, zIndexCount );
				zIndexCount ++;

				nowX	+= numberWidth / 2;


				if( comma && setNumberLength >= 4 )
				{
					if( ( setNumberLength % 3 == 1 && i == 1 + 3 * viewCommaCount ) ||
					  ( setNumberLength % 3 == 2 && i == 2 + 3 * viewCommaCount ) ||
					  ( setNumberLength % 3 == 0 && i == 3 + 3 * viewCommaCount ) ||
					  false )
					{
						viewCommaCount ++;
						if( commaCount >= viewCommaCount )
						{
							nowX	+= commaWidth / 2;
							commaTransform[ viewCommaCount ].localPosition	= new Vector3( nowX, 0, zIndexCount );
							zIndexCount ++;
							nowX	+= commaWidth / 2;
						}
					}
				}
			}

			break;

		case Align.Right:
			// Places digits right to left so the last digit's centre is at x = 0, with z going 0,
			// -1, -2 leftwards.
			nowX	= numberWidth / 2;
			for( int i = 1; i <= setNumberLength; i ++ )
			{
				nowX	-= numberWidth / 2;

				numberTransform[ setNumberLength - i + 1 ].localPosition	= new Vector3( nowX, 0, 0 - zIndexCount );
				zIndexCount ++;

				nowX	-= numberWidth / 2;


				if( comma )
				{
					// A comma goes left of every third digit from the right; the commaCount check
					// drops the one that would precede the first digit, as for length 6.
					if( i > 1 && i % 3 == 0 )
					{
						viewCommaCount ++;
						if( commaCount >= viewCommaCount )
						{
							nowX	-= commaWidth / 2;
							commaTransform[ viewCommaCount ].localPosition	= new Vector3( nowX, 0, 0 - zIndexCount );
							zIndexCount ++;
							nowX	-= commaWidth / 2;
						}
					}
				}
			}

			break;
		}
	}

	public void SetAlpha( float alpha )
	{
		// Tints all pooled clones, hidden ones too, white at the given alpha.
		for( int i = 1; i <= numberObject.Count; i ++ )
		{
			numberSprite[ i ].color	= new Color( 1, 1, 1, alpha );
		}
		for( int i = 1; i <= commaObject.Count; i ++ )
		{
			commaSprite[ i ].color	= new Color( 1, 1, 1, alpha );
		}
	}

}
