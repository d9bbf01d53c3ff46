/*
 * Static helpers shared across the game. They cover character stat and power totals,
 * rock-paper-scissors style matchups, number formatting, live-event text built through reflection
 * and translation, child GameObject creation and lookup, ease-out interpolation with tolerance
 * comparisons, and mapping between swing position and judgement timing. GetWinConditionDesc builds
 * the flat value/empty pairs that GetLiveNotices then reads two at a time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Network.Packet;
using UnityEngine;

public class GameUtil
{
	/// <summary>
	/// Each stat sums the racket, body costume and both accessory slots, and truncates to int only
	/// after the sum, so fractional parts can add up before the cast.
	/// </summary>
	public static void CalcCharacterEquipStat( CharacterInfo_Detail character, out Stat stat )
	{
		stat.health = ( int )( character.racket.hp + character.body_costume.hp + character.acc_01.hp + character.acc_02.hp );
		stat.attack = ( int )( character.racket.atk + character.body_costume.atk + character.acc_01.atk + character.acc_02.atk );
		stat.chance = ( int )( character.racket.chance + character.body_costume.chance + character.acc_01.chance + character.acc_02.chance );
		stat.accuracy = ( int )( character.racket.accuracy + character.body_costume.accuracy + character.acc_01.accuracy + character.acc_02.accuracy );
	}

	public static void CalcCharacterStat( CharacterInfo_Detail character, out Stat stat )
	{
		stat.health = ( int )character.hp;
		stat.attack = ( int )character.atk;
		stat.chance = ( int )character.chance;
		stat.accuracy = ( int )character.accuracy;
	}

	public static CharacterInfo_Detail SetMyCharacterDetail( string pCharId )
	{
		// List.Find returns null when no owned character has the id, and the method then returns
		// null too.
		var character = Singleton<GameInstance>.instance.myInfo.my_characters.Find( x => x.char_id.Equals( pCharId ) );
		if( null == character ) return null;
		var detail_character = new CharacterInfo_Detail();
		// The result is a new CharacterInfo_Detail filled by BaseCopy, not the entry from
		// my_characters itself.
		detail_character.BaseCopy( character );

		return detail_character;
	}

	public static int WinSynastry( SYNASTRY synastry, SYNASTRY enemy )
	{
		// Computes (2·mine + enemy) mod 3 on the enum values; equal values give 3·v mod 3 = 0, a
		// draw. For example, mine=0 and enemy=2 gives 2 and returns 1 (win), while mine=0 and
		// enemy=1 gives 1 and returns -1 (loss).
		int ret = ( (int)synastry + (int)enemy + (int)synastry ) % 3;

		if( ret == 2 ) return 1;
		else if( ret == 1 ) return -1;
		return 0;
	}

	public static SYNASTRY GetSynastry( string element )
	{
		// Any string other than the three exact lowercase names, including null, falls back to
		// PAPER.
		SYNASTRY myEnemy = SYNASTRY.PAPER;

		switch( element )
		{
			case "paper":   myEnemy = SYNASTRY.PAPER;   break;
			case "rock":    myEnemy = SYNASTRY.ROCK;    break;
			case "scissor": myEnemy = SYNASTRY.SCISSOR; break;
		}

		return myEnemy;
	}

	public static string Number( long n )
	{
		// N0 adds group separators and no decimals under the current culture; for example, 1234567
		// becomes "1,234,567" in en-US.
		return string.Format( "{0:N0}", n );
	}

	public static string Number( float n, string color = null )
	{
		string result = string.Empty;
		// Whole values reuse the integer format, so 5f gives "5". Other values use N, which
		// defaults to two decimals, so 3.14159 gives "3.14".
		if( n == (int)n ) result = Number( (long)n );
		else result = string.Format( "{0:N}", n );

		if( !string.IsNullOrEmpty( color ) )
		{
			// The color is inserted after '#', so the caller passes a bare hex code such as
			// "ff0000".
			return "<color=#"+color+">"+result+"</color>";
		}
		return result;
	}

	public static string[] GetWinConditionDesc( string win_cond_id )
	{
		Data_LiveEvent_CondInfo data_live_cond = DataManager.Instance.GetData<Data_LiveEvent_CondInfo>( win_cond_id );
		List<string> desc = new List<string>();

		var t = data_live_cond.GetType();
		var fields = t.GetFields ( System.Reflection.BindingFlags.Instance | 
												  System.Reflection.BindingFlags.Public );
		// These fields are metadata rather than condition values, so they are left out of the
		// description.
		var except = new List<string> { "is_multiple", "desc_lang_id_1", "desc_lang_id_2", "desc_lang_id_3", "win_cond_id" };

		foreach( var f in fields )
		{
			var pos = except.FindIndex( s => s == f.Name );
			if( pos == -1 )
			{
				// Non-empty strings and non-zero numbers are each pushed with an empty string
				// after them. This fills the two-argument slots per line that GetLiveNotices reads
				// as parms[i*2] and parms[i*2+1].
				if( f.FieldType == typeof( string ) )
				{
					string temp = f.GetValue( data_live_cond ).ToString();
					if( !string.IsNullOrEmpty( temp ) )
					{
						desc.Add( temp );
						desc.Add( string.Empty );
					}
				}
				else
				{
					// Convert.ToInt32 is applied to every field that is not a string, so each such
					// field must be convertible to an int.
					int temp = Convert.ToInt32( f.GetValue( data_live_cond ) );
					if( temp != 0 )
					{
						desc.Add( temp.ToString() );
						desc.Add( string.Empty );
					}
				}
			}
		}
		return desc.ToArray();
	}

	public static string GetLiveNotices( string[] live_desc_event, string[] parms )
	{
		string result = string.Empty;
		for( int i = 0; i < live_desc_event.Length; ++i )
		{
			if( !string.IsNullOrEmpty( live_desc_event[i] ) )
			{
				// A line is translated only when its argument pair exists. For example, with 3
				// keys and 4 parms, keys 0 and 1 are translated and key 2 is skipped, although it
				// still gets a newline.
				if( parms.Length >= ( i + 1 ) * 2 )
					result += DataManager.Instance.TranslateKeyArgs( Singleton<GameManager>.instance.language, UI_TEXT_TYPE.SYSTEM, live_desc_event[i], parms[i*2], parms[i*2+1] );
				// A newline follows each non-empty key except the one at the last index.
				if( i < live_desc_event.Length - 1 )
					result += "\n";
			}
		}
		return result;
	}

	// A child object is created then all defaults are reset.
	static public GameObject AddChild (GameObject parent, string name = null)
	{
		GameObject Go = AddChild(parent, false);
		if (name != null) Go.name = name;
		return Go;
	}

	static public T AddChild<T> (GameObject parent, string name = null) where T : Component
	{
		GameObject Go = AddChild(parent, name);
		return Go.AddComponent<T>();
	}
	
	static public Component AddChild(GameObject parent, Type type, string name = null)
	{
		GameObject Go = AddChild(parent, name);
		return Go.AddComponent(type);
	}

	// A child object is created then all defaults are reset.
	static public T AddChild<T> (GameObject parent, bool undo) where T : Component
	{
		GameObject go = AddChild(parent, undo);
		string name = typeof(T).ToString();

		// typeof(T).ToString() gives the full name, so "UnityEngine.BoxCollider" becomes
		// "BoxCollider" after dropping its 12-character prefix. Only names that begin with "UI"
		// lose two characters.
		if (name.StartsWith("UI")) name = name.Substring(2);
		else if (name.StartsWith("UnityEngine.")) name = name.Substring(12);

		go.name = name;
		return go.AddComponent<T>();
	}

	static public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = GameObject.Instantiate(prefab);
		// With a null parent, the clone stays at the scene root with the prefab's own transform
		// values.
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform);
			// Resetting the local transform places the child at the parent's origin with unit
			// scale, and copying the layer keeps it in the same render and physics layer as the
			// parent.
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		
		return go;
	}

	static public GameObject AddChild(GameObject parent, bool undo)
	{
		GameObject go = new GameObject();
		
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static Transform FindChildRecursively( Transform parent, string name )
	{
		// Depth-first search that checks the node itself before its children and returns the first
		// match.
		if( parent.name.Equals( name ) ) return parent;

		foreach( Transform child in parent )
		{
			Transform _t = FindChildRecursively( child, name );
			if( _t != null ) return _t;
		}
		return null;
	}

	public static T FindTypeInScene<T>( string name ) where T : Component
	{
		// Unity's FindObjectsOfType returns only loaded, active objects, and the first one with a
		// matching name is returned.
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType( typeof(T) );
		
		for( int i = 0; i < objects.Length; ++i )
		{
			if( objects[i].name == name )
			{
				return objects[i] as T;
			}
		}
		return null;
		    
	}

	public static float Lerp( float start, float end, float value )
	{
		var result = end - start;
		// Exponential ease-out computed as start + (end-start)·(1 - 2^(-10·value)). A value of 0
		// gives start, 0.5 gives 96.9% of the way, and 1 gives about 99.9%, so the result never
		// lands exactly on end.
		return result * (-Mathf.Pow( 2, -10 * value / 1f ) + 1) + start;
	}

	public static Vector3 Lerp( Vector3 start, Vector3 end, float value )
	{
		var result = end - start;
		return result * (-Mathf.Pow( 2, -10 * value / 1f ) + 1) + start;
	}

	public static Quaternion Lerp( Quaternion q1, Quaternion q2, float value )
	{
		Quaternion q = Quaternion.identity;
		q.x = Lerp( q1.x, q2.x, value );
		q.y = Lerp( q1.y, q2.y, value );
		q.z = Lerp( q1.z, q2.z, value );
		q.w = Lerp( q1.w, q2.w, value );
		// Each component is eased separately, and the result is normalized back to a unit
		// rotation.
		q.Normalize();
		return q;
	}

	public static bool Equal( Quaternion q1, Quaternion q2 )
	{
		float tolerance = 0.001f;
		return Mathf.Abs( q1.x - q2.x ) < tolerance && Mathf.Abs( q1.y - q2.y ) < tolerance && Mathf.Abs( q1.z - q2.z ) < tolerance && Mathf.Abs( q1.w - q2.w ) < tolerance; 
	}

	public static bool Equal( Vector3 v1, Vector3 v2 )
	{
        float tolerance = 0.01f;
        return (v1 - v2).magnitude < tolerance;
	}

    /// <summary>
    /// Null entries sort before all characters; the others are ordered by slot.
    /// </summary>
    private static Comparison<CharacterInfo_Detail> compareBySlot = ( CharacterInfo_Detail x, CharacterInfo_Detail y ) => { if( x == null ) return y == null ? 0 : -1; if( y == null ) return 1; return x.slot.CompareTo( y.slot ); };
	public static float CaculatePower( CommonPlayerInfo playerInfo )
	{
		// This sorts the caller's equip_characters list in place.
		playerInfo.equip_characters.Sort( compareBySlot );
		// 장착 된 선수 리스트
		var characters = playerInfo.equip_characters;
		float power = 0f;
		for( int i = 0; i < characters.Count; ++i )
		{
			CharacterInfo_Detail character = characters[i];
			if( character == null ) continue;

			Stat stat;
			CalcCharacterStat( character, out stat );

			Stat equip_stat;
			CalcCharacterEquipStat( character, out equip_stat );
			
			var mystat = stat + equip_stat;
			// Power is the plain sum of the four base-plus-equipment stats; for example, 10+20+5+5
			// adds 40.
			float character_power = mystat.attack + mystat.health + mystat.chance + mystat.accuracy;

			power += character_power;
		}
		return power;
	}

	public static P_POSITION GetPosition( P_DIRECTION judge_direction, JUDGEMENT_TIME judge_time )
	{
		if( judge_direction == P_DIRECTION.FOREHAND )
		{
			// For a forehand, an early hit maps to RIGHT and a late one to LEFT. Any other
			// direction is mirrored, and any other timing maps to CENTER.
			return judge_time == JUDGEMENT_TIME.BEFORE ? P_POSITION.RIGHT :
			       judge_time == JUDGEMENT_TIME.AFTER  ? P_POSITION.LEFT  : P_POSITION.CENTER;
		}
		return judge_time == JUDGEMENT_TIME.BEFORE ? P_POSITION.LEFT :
		       judge_time == JUDGEMENT_TIME.AFTER  ? P_POSITION.RIGHT  : P_POSITION.CENTER;      
	}

	public static JUDGEMENT_TIME GetJudgeTime( P_POSITION value, P_DIRECTION judge_direction )
	{
		JUDGEMENT_TIME judge_time = JUDGEMENT_TIME.PERFECT;

		// For forehand and backhand this reverses GetPosition; for example, forehand BEFORE gives
		// RIGHT, which maps back to BEFORE. CENTER always gives PERFECT.
		if( value == P_POSITION.RIGHT )
		{
			if( judge_direction == P_DIRECTION.BACKHAND )
				judge_time = JUDGEMENT_TIME.AFTER;
			else
				judge_time = JUDGEMENT_TIME.BEFORE;
		}
		else if( value == P_POSITION.LEFT )
		{
			if( judge_direction == P_DIRECTION.BACKHAND )
				judge_time = JUDGEMENT_TIME.BEFORE;
			else
				judge_time = JUDGEMENT_TIME.AFTER;
		}
		else
		{
			judge_time = JUDGEMENT_TIME.PERFECT;
		}
		return judge_time;
	}
}
