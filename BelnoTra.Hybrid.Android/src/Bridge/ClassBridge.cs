using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace BelnoTra.Hybrid.Bridge
{
	/// <summary>
	/// Names a class and its public methods for the page's scripts, and invokes one by name with JSON arguments.
	/// </summary>
	public abstract class ClassBridge
	{
		public abstract string Name { get; }

		public abstract IEnumerable<string> MethodNames { get; }

		/// <summary>
		/// Invokes the method with the arguments of a JSON array, in order; missing trailing ones take their
		/// defaults. False when there is no such method.
		/// </summary>
		public abstract bool TryInvoke(string methodName, string jsonArguments, out object result);
	}

	public class ClassBridge<T> : ClassBridge
	{
		private readonly Dictionary<string, MethodInfo> methods = typeof(T)
			.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Where(m => !m.IsSpecialName)
			.ToDictionary(m => m.Name);

		private T instance;

		public ClassBridge<T> AddInstance(T instance)
		{
			this.instance = instance;
			return this;
		}

		public override string Name => typeof(T).Name;

		public override IEnumerable<string> MethodNames => methods.Keys;

		public override bool TryInvoke(string methodName, string jsonArguments, out object result)
		{
			result = null;
			if (!methods.TryGetValue(methodName, out var method))
			{
				return false;
			}
			var arguments = string.IsNullOrWhiteSpace(jsonArguments) ? new JArray() : JArray.Parse(jsonArguments);
			var values = method.GetParameters().Select((parameter, i) =>
				i < arguments.Count ? arguments[i].ToObject(parameter.ParameterType)
				: parameter.HasDefaultValue ? parameter.DefaultValue
				: parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null).ToArray();
			result = method.Invoke(method.IsStatic ? null : instance, values);
			return true;
		}
	}
}
