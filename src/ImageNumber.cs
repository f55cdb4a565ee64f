/*
 * Shows a whole number as a row of digit sprites under a "NumberParent" child, cloning a hidden
 * "NumberBase" child for each digit and comma. Initialize must run first: it derives the sprite
 * name stem and picks the digit and comma sprites out of the passed array, and SetNumber refuses
 * to run until then. SetNumber reuses or grows the pooled clones, hides the spares and lays the
 * visible ones out from the alignment, digit width and comma width. The pools are keyed 1..n with
 * no gaps, so Count doubles as the highest key in the loops here and in SetAlpha.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

public class ImageNumber : MonoBehaviour
{
	GameObject					numberBase;
	Transform					numberBaseTransform;
	Transform					TF;
	Transform					parentTransform;
	Sprite[]					numberSpriteImage = null;
	string						imageNameBase;
	public enum					Align{ Left, Center, Right, };
	public	Align				align;
	public float				numberWidth;
	public bool					comma;
	public float				commaWidth;
	Sprite						commaSpriteImage;

	/// <summary>
	/// Key 1 is the leftmost, most significant digit.
	/// </summary>
	Dictionary<int, GameObject>	numberObject	= new Dictionary<int, GameObject>();
	Dictionary<int, SpriteRenderer>	numberSprite	= new Dictionary<int, SpriteRenderer>();
	Dictionary<int, Transform>	numberTransform	= new Dictionary<int, Transform>();

	Dictionary<int, GameObject>	commaObject	= new Dictionary<int, GameObject>();
	Dictionary<int, SpriteRenderer>	commaSprite	= new Dictionary<int, SpriteRenderer>();
	Dictionary<int, Transform>	commaTransform	= new Dictionary<int, Transform>();
	GameObject					newObject;

	string[]					imageNumberSplited;


	public void Initialize( Sprite[] sprites = null )
	{
		// A non-null digit table marks a finished Initialize, so later calls return at once.
		if( numberSpriteImage != null ){ return; }

		TF					= this.transform;

		numberBaseTransform	= TF.Find( "NumberBase" );
		numberBase			= numberBaseTransform.gameObject;

		// The template is hidden so only its clones show; clones start inactive too and are
		// switched on by SetNumber.
		numberBase.SetActive( false );

		parentTransform		= TF.Find( "NumberParent" );


		//imageName取得
		imageNumberSplited	= numberBase.GetComponent<SpriteRenderer>().sprite.name.Split( '_' );
		// Drops the last underscore segment of the template's sprite name, e.g. "Score_Big_0"
		// gives the stem "Score_Big"; a name with no underscore is kept whole.
		imageNameBase		= imageNumberSplited[ 0 ];
		for( int i = 1; i < imageNumberSplited.Length - 1; i ++ )
		{
			imageNameBase	+= "_" + imageNumberSplited[ i ];
		}

		// Five digit clones are made up front; SetNumber adds more for longer numbers.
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

		numberSpriteImage	= new Sprite[ 10 ];
		for( int i = 0; i <= 9; i ++ )
		{
			// Digit sprites are matched by exact name, stem_0 to stem_9; a name missing from the
			// array leaves a null entry.
			numberSpriteImage[ i ]	= Array.Find<Sprite>( sprites, sprite => sprite.name.Equals( imageNameBase + "_" + i ) );
		}

		if( comma )
		{
			// Only one comma clone is made here; SetNumber adds the rest on demand.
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

			commaSpriteImage	= Array.Find<Sprite>( sprites, sprite => sprite.name.Equals( imageNameBase + "_Comma" ) );
		}

	}

	string		setNumberString;
	int			setNumberLength;

	int			commaCount;

	float		nowX;
	int			viewCommaCount;
	float		totalWidth;


	public void SetNumber( long setNumber = 0 )
	{
		if( numberSpriteImage == null )
		{
			L2.Debug.LogError( "オブジェクト" + this.gameObject.name + "のImageNumbetが初期化されていません" );
			return;
		}

		// Digits come from the decimal text of the value, so 1234567 gives "1234567" with length
		// 7.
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
			// Each character picks its sprite by digit value from the table built in Initialize.
			numberSprite[ i ].sprite	= numberSpriteImage[ int.Parse( setNumberString.Substring( i - 1, 1 ) ) ];

			numberObject[ i ].SetActive( true );
		}
		// Clones beyond the current length stay pooled but hidden, e.g. showing 42 after 12345
		// hides keys 3 to 5.
		for( int i = setNumberLength + 1; i <= numberObject.Count; i ++ )
		{
			numberObject[ i ].SetActive( false );
		}


		if( comma )
		{
			viewCommaCount = 0;
			// One comma per full group of three after the leading digits: length 7 gives (7-1)/3 =
			// 2, length 3 gives 0.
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
				commaSprite[ i ].sprite	= commaSpriteImage;

				commaObject[ i ].SetActive( true );
			}
		}
		// When comma is off the comma pool is empty, so this loop visits no key.
		for( int i = commaCount + 1; i <= commaObject.Count; i ++ )
		{
			commaObject[ i ].SetActive( false );
		}

		switch( align )
		{
		case Align.Left:
			// Starts half a digit to the left so the first digit's centre lands on x = 0; each
			// digit then advances by numberWidth.
			nowX	= - numberWidth / 2;
			for( int i = 1; i <= setNumberLength; i ++ )
			{
				nowX	+= numberWidth / 2;

				numberTransform[ i ].localPosition	= new Vector3( nowX, 0, 0 );

				nowX	+= numberWidth / 2;


				if( comma && setNumberLength >= 4 )
				{
					// A comma follows digit i when i equals the length modulo 3 (3 when divisible)
					// plus a whole number of groups: for length 7 that is after digits 1, 4 and 7,
					// giving 1,234,567.
					if( ( setNumberLength % 3 == 1 && i == 1 + 3 * viewCommaCount ) ||
					  ( setNumberLength % 3 == 2 && i == 2 + 3 * viewCommaCount ) ||
					  ( setNumberLength % 3 == 0 && i == 3 + 3 * viewCommaCount ) ||
					  false )
					{
						viewCommaCount ++;
						// The match after the last digit pushes viewCommaCount past commaCount, so
						// no trailing comma is placed.
						if( commaCount >= viewCommaCount )
						{
							nowX	+= commaWidth / 2;
							commaTransform[ viewCommaCount ].localPosition	= new Vector3( nowX, 0, 0 );
							nowX	+= commaWidth / 2;
						}
					}
				}
			}

			break;

		case Align.Center:
			// The span between the first and last digit centres plus the commas; starting at minus
			// half of it centres the row on 0. With width 10, comma width 4 and 4 digits,
			// totalWidth is 34, the digits sit at -17, -3, 7 and 17 and the comma at -10.
			totalWidth	= numberWidth * ( setNumberLength - 1 );
			if( comma )
			{
				totalWidth	+= commaCount * commaWidth;
			}
			nowX	= - totalWidth / 2 - numberWidth / 2;
			for( int i = 1; i <= setNumberLength; i ++ )
			{
				nowX	+= numberWidth / 2;

				numberTransform[ i ].localPosition	= new Vector3( nowX, 0, 0 );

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
							commaTransform[ viewCommaCount ].localPosition	= new Vector3( nowX, 0, 0 );
							nowX	+= commaWidth / 2;
						}
					}
				}
			}

			break;

		case Align.Right:
			// Walks from the last digit leftwards so its centre sits at x = 0 and the number ends
			// at the origin.
			nowX	= numberWidth / 2;
			for( int i = 1; i <= setNumberLength; i ++ )
			{
				nowX	-= numberWidth / 2;

				numberTransform[ setNumberLength - i + 1 ].localPosition	= new Vector3( nowX, 0, 0 );

				nowX	-= numberWidth / 2;


				if( comma )
				{
					// A comma goes left of every third digit counted from the right, so here comma
					// 1 is the rightmost one; for length 6 the match at i = 6 exceeds commaCount 1
					// and is skipped.
					if( i > 1 && i % 3 == 0 )
					{
						viewCommaCount ++;
						if( commaCount >= viewCommaCount )
						{
							nowX	-= commaWidth / 2;
							commaTransform[ viewCommaCount ].localPosition	= new Vector3( nowX, 0, 0 );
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
		// Tints every pooled clone, hidden ones included, white with the given alpha.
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
