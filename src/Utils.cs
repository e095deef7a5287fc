/*
 * Static helpers for formatting bits, arrays and times, clamping, working on scene objects and
 * their children, localized text, and a reflection search for types. Their only shared state is
 * fingerPos: UpdateFingerPos writes it and GetFingerPos reads it, so callers refresh it before
 * reading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

public class Utils : MonoBehaviour
{
	private static Vector2 fingerPos = new Vector2(0, 0);

	/// <summary>
	/// Builds all 32 bits, most significant first; 5 gives 29 zeros then "101", and a negative
	/// number starts with "1".
	/// </summary>
	public static string IntToBinaryString(int _num) {
		string result = string.Empty;
		for (int c = 31; c >= 0; --c) {
			result += (_num & (1 << c)) != 0 ? "1" : "0";
		}
		return result;
	}

	/// <summary>
	/// Checks all 32 positions, so -1 gives 32 and 0 gives 0.
	/// </summary>
	public static int GetNumberOfSetBits( int _num ) {
		int count = 0;
		for (int c = 31; c >= 0; --c) {
			count += (_num & (1 << c)) != 0 ? 1 : 0;
		}
		return count;
	}

	/// <summary>
	/// Null elements print as "null"; an empty list gives "[]".
	/// </summary>
	public static string ListToString(System.Collections.IList list) {
		string str = "[";
		for (int i = 0; i < list.Count; i++) {
			if (list[i] == null) {
				str += "null";
			} else {
				str += list[i].ToString();
			}
			if (i < list.Count - 1) {
				str += ", ";
			}
		}
		return str + "]";
	}


	/// <summary>
	/// {1, 2} gives "int[1,2]"; an empty array gives "int[]".
	/// </summary>
	public static string IntArrayToString( int[] _array ) {
		if ( _array.Length == 0 ) {
			return "int[]";
		}
		string result = "int[" + _array[0];
		for ( int c = 1; c < _array.Length; ++c ) {
			result += "," + _array[c];
		}
		result += "]";
		return result;
	}

	public static string ArrayToString( object[] _array ) {
		if ( _array.Length == 0 ) {
			return "[]";
		}
		string result = "[" + _array[0];
		for ( int c = 1; c < _array.Length; ++c ) {
			result += ", " + _array[c];
		}
		result += "]";
		return result;
	}

	/// <summary>
	/// The sum wraps on overflow under C#'s default unchecked arithmetic.
	/// </summary>
	public static int GetIntArraySum( int[] _array ) {
		int result = 0;
		for ( int c = 0; c < _array.Length; ++c ) {
			result += _array[c];
		}
		return result;
	}

	#region sorting object arrays
	public static void SortArrayByNames( UnityEngine.Object[] array ) {
		System.Array.Sort( array, new NameSorter() );
	}
	
	internal sealed class NameSorter : IComparer
	{
		public NameSorter()
		{ }
		
		/// <summary>
		/// Compares names without regard to case; elements that are not UnityEngine.Object make the
		/// cast throw.
		/// </summary>
		int IComparer.Compare(object x, object y) {
			CaseInsensitiveComparer c = new CaseInsensitiveComparer();
			string nameX = ((UnityEngine.Object)x).name;
			string nameY = ((UnityEngine.Object)y).name;
			return ( c.Compare( nameX, nameY ) );
		}
	}
	#endregion
	
	/// <summary>
	/// The max is applied last, so when min &gt; max the result is max, e.g. Limit(5, 3, 2) returns
	/// 2.
	/// </summary>
	public static int Limit( int min, int current, int max ) {
		current = Mathf.Max( min, current );
		current = Mathf.Min( current, max );
		return current;
	}
	public static float Limit( float min, float current, float max ) {
		current = Mathf.Max( min, current );
		current = Mathf.Min( current, max );
		return current;
	}

	public static bool AreColorsEqual( Color32 c1, Color32 c2 ) {
		return c1.a == c2.a && c1.b == c2.b && c1.g == c2.g && c1.r == c2.r;
	}

	public static void SetButtonListener( GameObject _parent, string _buttonName, GameObject _target, string _callback ) {
		// Searches _parent and its active children; only the first listener whose GameObject has
		// the given name is changed.
		EventListener[] listeners = _parent.GetComponentsInChildren<EventListener>();
		for ( int c = 0; c < listeners.Length; ++c ) {
			if ( listeners[c].gameObject.name == _buttonName ) {
				listeners[c].callback = _callback;
				listeners[c].target = _target;
				break;
			}
		}
	}

	public static void UpdateFingerPos() {
			// With no touches, it falls back to the mouse position; otherwise it uses the first
			// touch.
			if ( Input.touchCount == 0 ) {
				fingerPos = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
			} else {
				fingerPos = Input.touches[0].position;
			}
	}

	public static Vector2 GetFingerPos() {
		return fingerPos;
	}

	public static void HelperSetText(UITextLine _txt, string _locaId, string _value) {
		string localized = LocaManager.GetString(_locaId);
		// Every "%s" is replaced, so a text with two placeholders shows the value twice.
		localized = localized.Replace( "%s", _value );
		_txt.SetText( localized );
	}

	public static void HelperSetText(UITextField _txt, string _locaId, string _value) {
		string localized = LocaManager.GetString(_locaId);
		localized = localized.Replace( "%s", _value );
		_txt.SetText( localized );
	}

	public static void DestroyChildren( Transform _transform ) {
		// Counts down because DestroyImmediate removes each child at once, which would shift later
		// indices in a forward loop.
		for ( int c = _transform.childCount - 1; c >= 0; --c ) {
			DestroyImmediate( _transform.GetChild(c).gameObject, true );
		}
	}

	public static void DisableAllComponents( GameObject gameObject ) {
		if ( !gameObject.active ) {
			Debug.LogWarning( "disabling components on inactive GameObject might not work as expected" );
		}
		// Inactive objects are left out of this search, which is why an inactive root gets a
		// warning.
		Behaviour[] components = gameObject.GetComponentsInChildren<Behaviour>();
		foreach ( Behaviour script in components ) {
			script.enabled = false;
		}
	}
	
	public static bool IsInternetAvailable() {
		NetworkReachability networkReachability = Application.internetReachability;
		bool isOnline = ( networkReachability == NetworkReachability.NotReachable ) ? false : true;
		return isOnline;
	}
	
	public static string GetLocalPath() {
		string path;
		// Editor: the folder above Assets; device: the persistent data folder. Both paths end in
		// '/'.
		if ( Application.isEditor ) {
			path = Application.dataPath + "/../";
		} else {
			path = Application.persistentDataPath + "/";
		}
		return path;
	}

	/// <summary>
	/// 75.5 s gives min 1, secs 15 and millis 500, so "1:15.500". Millis are padded to three digits
	/// (5 becomes "005") and seconds to two.
	/// </summary>
	public static string GetFormattedTime( float _seconds ) {
		int min = (int)( _seconds / 60.0f );
		_seconds -= min * 60.0f;
		int secs = (int)_seconds;
		_seconds -= secs;
		int millis = (int)( _seconds * 1000 );
		

		string sSecs = secs < 10 ? "0"+secs.ToString() : secs.ToString();
		string sMillis = ( millis < 10 ) ? "0"+millis.ToString() : millis.ToString();
		sMillis = ( millis < 100 ) ? "0"+sMillis : sMillis;
		return min + ":" + sSecs + "." + sMillis;
	}

	public static Type[] GetClassesByBaseOrInterface( Type _type  ) {
		// Searches every loaded assembly for concrete types assignable to _type, including _type
		// itself when it is concrete.
		var q = from x in AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetTypes())
			where _type.IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract
				select x;
		return q.ToArray<Type>();
	}

}
