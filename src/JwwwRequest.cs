/*
 * Pairs a Unity WWW request with done and error flags that outside code sets; nothing here polls
 * the request.
 */
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class JwwwRequest
{
	private bool _isDone;
	private bool _isError;
	public WWW Request { get; set; }
	public bool isDone {
		get {
			return _isDone;
		}
		set {
			_isDone = value;
		}
	}
	public bool isError {
		get {
			return _isError;
		}
		set {
			_isError = value;
		}
	}
}
