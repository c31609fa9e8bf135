/*
 * Creates an instance of T inside a new application domain and hands back a proxy to it; disposing
 * unloads that domain, and only the first Dispose does so.
 */
using System;

namespace iPhoneDeviceLogsReader {
	public sealed class Isolated<T> : IDisposable where T : MarshalByRefObject {

		private AppDomain _domain;
		private T _value;

		public Isolated()
		{
			_domain = AppDomain.CreateDomain("Isolated:" + Guid.NewGuid(),
				null, AppDomain.CurrentDomain.SetupInformation);
			Type type = typeof(T);
			_value = (T)_domain.CreateInstanceAndUnwrap(
				type.Assembly.FullName, type.FullName);
		}

		public T Value {
			get {
				return _value;
			}
		}
		public void Dispose()
		{
			if (_domain != null) {
				AppDomain domain = _domain;
				_domain = null;
				AppDomain.Unload(domain);
			}
		}
	}
	
}
