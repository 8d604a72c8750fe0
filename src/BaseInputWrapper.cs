using UnityEngine;
using UnityEngine.InputSystem;
namespace Game
{
	public static class BaseInputWrapper
	{
		public static bool GetKey(Key key) { throw new System.NotImplementedException(); }
		public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyDown(Key key) { throw new System.NotImplementedException(); }
		public static bool GetMouseButton(int button) { throw new System.NotImplementedException(); }
		public static bool GetMouseButtonDown(int button) { throw new System.NotImplementedException(); }
		public static bool GetMouseButtonUp(int button) { throw new System.NotImplementedException(); }
		public static Vector2 GetMousePosition() { throw new System.NotImplementedException(); }
		public static Vector2 GetMousePositionDelta() { throw new System.NotImplementedException(); }
		public static Vector2 GetMouseScrollDelta() { throw new System.NotImplementedException(); }
		public static int GetTouchCount() { throw new System.NotImplementedException(); }
		public static BaseTouchData GetTouch(int index) { throw new System.NotImplementedException(); }
		public static bool GetAnyKeyDown() { throw new System.NotImplementedException(); }
		public static bool GetAnyMouseButtonDown() { throw new System.NotImplementedException(); }
		public static bool GetGamepadAnyButtonDown() { throw new System.NotImplementedException(); }
	}
}
