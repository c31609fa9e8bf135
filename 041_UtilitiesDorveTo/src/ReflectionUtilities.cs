#region using
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
#endregion

namespace Utilities.DorveTo
{
	public static class ReflectionUtilities
	{
	    private static CultureInfo usCulture = new CultureInfo(1033);
		
		#region Nested Property

		#region Get Property Value

		/// <summary>
		/// Returns a property in a nested structure. Returns null if property is not found or the getter is not public.
		/// </summary>
		/// <param name="obj">Instance of class</param>
		/// <param name="name">Name of the property to check.</param>
		/// <returns></returns>
		public static object GetNestedProperty(object obj, string name)
		{
			object tmpObj;
			PropertyInfo propertyInfo;
			FieldInfo fieldInfo;

			bool isParsed = GetPropertyInfo(obj, name, out propertyInfo, out fieldInfo, out tmpObj);
			if (isParsed)
			{
				//get Value
				if (propertyInfo != null)
				{
					return propertyInfo.GetValue(tmpObj, null);
				}

				return fieldInfo.GetValue(tmpObj);
			}
			return null;
		}

		/// <summary>
		/// Returns a property in a nested structure. Returns false if property is not found.
		/// </summary>
		/// <param name="obj">Instance of class</param>
		/// <param name="name">Name of the property to check.</param>
		/// <param name="oPropertyInfo">PropertyInfo in teh nested structure</param>
		/// <param name="oFieldInfo">Fieldinformation in the nested structure</param>
		/// <param name="oObj">Object in the a struture</param>
		/// <returns></returns>
		private static bool GetPropertyInfo(object obj, string name, out PropertyInfo oPropertyInfo, out FieldInfo oFieldInfo, out object oObj)
		{
			oObj = obj;
			oPropertyInfo = null;
			oFieldInfo = null;

			if (!string.IsNullOrEmpty(name))
			{
				var parts = name.Split('.');
				if (parts != null)
				{
					for (int i = 0; i < parts.Length; i++)
					{
						if (oObj == null)
						{
							return false;
						}
						var type = oObj.GetType();
						string subPath = parts[i];
						oPropertyInfo = type.GetProperty(subPath);
						if (oPropertyInfo == null)
						{
							oFieldInfo = type.GetField(subPath, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
						}
						if (oPropertyInfo == null && oFieldInfo == null)
						{
							return false;
						}

						if (0 >= (parts.Length - i - 1))
						{
							return true;
						}
						else
						{
							if (oPropertyInfo != null)
							{
								oObj = oPropertyInfo.GetValue(oObj, null);
							}
							else if (oFieldInfo != null)
							{
								oObj = oFieldInfo.GetValue(oObj);
							}
						}
					}
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Determines if the value of a property (a property in a nested structure) is empty
		/// </summary>
		/// <param name="obj">Instance of class </param>
		/// <param name="name">Name of the property to check.</param>
		/// <returns></returns>
		public static bool IsPropertyNull(object obj, string name)
		{
			object tObj;
			PropertyInfo propertyInfo;
			FieldInfo fieldInfo;

			if (false == GetPropertyInfo(obj, name, out propertyInfo, out fieldInfo, out tObj))
			{
				return true;
			}
			else if (null == (propertyInfo != null ? propertyInfo.GetValue(tObj, null) : fieldInfo.GetValue(tObj)))
			{
				return true;
			}
			return false;
		}

		#region Set Property Value
		/// <summary>
		/// Sets the value of a property in a nested structre. 
		/// </summary>
		/// <param name="obj">Instance of class</param>
		/// <param name="name">Name of the property to check.</param>
		/// <param name="value">New Value</param>
		/// <returns></returns>
		public static void SetNestedProperty(object obj, string name, object value)
		{
			object oObj;
			PropertyInfo propertyInfo;
			FieldInfo fieldInfo;
			if (GetPropertyInfo(obj, name, out propertyInfo, out fieldInfo, out oObj))
			{
				if (propertyInfo != null)
				{
					propertyInfo.SetValue(oObj, value, null);
				}
				else
				{
					fieldInfo.SetValue(oObj, value);
				}
			}
		}

		/// <summary>
		/// Set data members  internationally
		/// </summary>
		/// <param name="name"></param>
		/// <param name="target"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static object SetPropertyInternational(object target, string name, params object[] args)
		{
			return SetPropertyInternational(target, name, usCulture, args);
		}

		/// <summary>
		/// Set data members  internationally
		/// </summary>
		/// <param name="name"></param>
		/// <param name="cult">Culture to use.</param>
		/// <param name="target"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static object SetPropertyInternational(object target, string name, CultureInfo cult, params object[] args)
		{
			return target.GetType().InvokeMember(name,
			  BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public, null,
			  target, args, cult);
		}

		#endregion

		#region Get Property Value

		/// <summary>
		/// Gets the value of a property in a nested structre. 
		/// </summary>
		/// <param name="obj">Instance of class</param>
		/// <param name="name">Name of the property to check.</param>
		/// <returns></returns>
		public static object GetProperty(object obj, string name)
		{
			object tmpObj;
			PropertyInfo propertyInfo;
			FieldInfo fieldInfo;
			

			bool isParsed = GetPropertyInfo(obj, name, out propertyInfo, out fieldInfo, out tmpObj);
			if (isParsed)
			{
				//get Value
				if (propertyInfo != null)
				{
					return propertyInfo.GetValue(tmpObj, null);
				}

				return fieldInfo.GetValue(tmpObj);
			}

			return null;
		}

		/// <summary>
		/// Returns data members, internationally
		/// </summary>
		/// <param name="name"></param>
		/// <param name="target"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static object GetPropertyInternational(object target, string name, params object[] args)
		{
			return GetPropertyInternational(target, name, usCulture, args);
		}

		/// <summary>
		/// return Data members internationally
		/// </summary>
		/// <param name="name"></param>
		/// <param name="cult"></param>
		/// <param name="target"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static object GetPropertyInternational(object target, string name, CultureInfo cult, params object[] args)
		{
			return target.GetType().InvokeMember(name,
			  BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null,
			  target, args, cult);
		}

		#endregion

		#region Invoke Method
		public static object InvokeMethod(this Type type, string methodName, object[] parameters)
		{
			List<MethodInfo> methods = (type.GetMethods(BindingFlags.Public | BindingFlags.Static)
				.Where(mi => mi.Name == methodName)
				.Where(mi => mi.GetParameters().Count() == parameters.Length)).ToList();

			if (methods.Count == 0)
			{
				return null;
			}
			else if (methods.Count == 1)
			{
				return methods[0].Invoke(null, parameters);
			}

			methods = methods.Aggregate(new List<MethodInfo>(), (seed, mi) =>
			{
				var miParameters = mi.GetParameters();

				for (int i = 0; i < parameters.Length; i++)
				{
					if (parameters[i] == null ? (miParameters[i].ParameterType.IsValueType && Nullable.GetUnderlyingType(miParameters[i].ParameterType) == null) : miParameters[i].ParameterType != parameters[i].GetType())
					{
						return seed;
					}
				}
				seed.Add(mi);
				return seed;
			});

			var methodInfo = methods.FirstOrDefault();

			return methodInfo == null ? null : methodInfo.Invoke(null, parameters);
		}
		#endregion
		#endregion
	}
}
