#region using
using System;
using System.Runtime.Remoting;
#endregion

namespace Utilities.DorveTo
{
	/// <summary>
	/// Create a new AppDomain
	/// Create a new instance of RunnableObject, assembly and type get from type typeof(RunnableObject)
	/// AppDomainHandler is the proxy object to the RunnableObject
	/// </summary>
	public class AppDomainHandler
	{
		private readonly AppDomain _newAppDomain;
		private RunnableObject _runnableObject;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="name"> name of the new AppDomain </param>
		public AppDomainHandler(string name)
		{
			_newAppDomain = AppDomain.CreateDomain(name);
			CreateNewRunnableObject();
		}

		/// <summary>
		/// Set a delegate to run in the new AppDomain
		/// </summary>
		/// <param name="action">delegae to run</param>
		/// <param name="obj">object that get passed to the delegate on run</param>
		public void SetDelegate(Action<object> action, object obj)
		{
			_runnableObject.SetDelegate(action, obj);
		}

		/// <summary>
		/// CreateNewRunnableObject if the current RunnableObject is in a faulted state
		/// </summary>
		private void CreateNewRunnableObject()
		{
			var type = typeof(RunnableObject);
			if (type.FullName == null)
			{
				throw new ApplicationException("Cannot find RunnableObject constructor");
			}

			ObjectHandle handle = _newAppDomain.CreateInstance(type.Module.Assembly.FullName, type.FullName);
			_runnableObject = (RunnableObject)handle.Unwrap();
		}

		/// <summary>
		/// Returns true if delegate is set.
		/// </summary>
		/// <returns></returns>
		public bool HasDelegate()
		{
			try
			{
				return _runnableObject.HasDelegate();
			}
			catch (Exception)
			{
				CreateNewRunnableObject();
				return false;
			}
		}

		/// <summary>
		/// Run the delegate, and return the object passed to the delegate
		/// </summary>
		/// <returns></returns>
		public object RunDelegate()
		{
			return _runnableObject.Run();
		}

		/// <summary>
		/// Unload this AppDomain
		/// </summary>
		public void UnloadDomain()
		{
			AppDomain.Unload(_newAppDomain);
		}
	}
}
