using System;

namespace Utilities.DorveTo
{
	/// <summary>
	/// MarshalByRefObject is for Lifetime across domains 
	/// </summary>
	internal class RunnableObject : MarshalByRefObject
	{
		private Action<object> _action;
		private object _obj;

		/// <summary>
		/// Set the delegate to run on Run()
		/// </summary>
		/// <param name="action"></param>
		/// <param name="obj"></param>
		internal void SetDelegate(Action<object> action, object obj)
		{
			_action = action;
			_obj = obj;
		}

		/// <summary>
		/// Check if the object has delegate to run
		/// </summary>
		/// <returns></returns>
		internal bool HasDelegate()
		{
			return _action != null;
		}

		/// <summary>
		/// Run the delegate
		/// </summary>
		/// <returns>The object ordered back</returns>
		internal object Run()
		{
			if (_action != null)
				_action(_obj);

			return _obj;
		}

		/// <summary>
		/// Override InitializeLifetimeService, so there won't be a time limit to the Instance live
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
