// Stand-in for NGUI (Tasharen's UI plug-in): a button calling a method of a script when clicked,
// as its scene sets it; a disabled button, a disabled collider or an inactive object takes no click.
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public MonoBehaviour target;
	public string method;

	public bool Click() {
		if (!enabled || !gameObject.activeInHierarchy) {
			return false;
		}
		Collider col = GetComponent<Collider>();
		if (col != null && !col.enabled) {
			return false;
		}
		if (target == null || string.IsNullOrEmpty(method)) {
			Engine.Print("UIButton " + name + ": no target to call");
			return false;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(method, flags | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null) {
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				return true;
			}
		}
		throw new System.MissingMethodException(target.GetType().Name, method);
	}
}
