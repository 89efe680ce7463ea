using System;
using System.Collections;
using System.Reflection;
using Castle.Core.Configuration;
using System.Collections.Specialized;
using Castle.MicroKernel.Facilities;
using System.Collections.Generic;

namespace Welvarix.FrameBase.Security
{
	/// <summary>
	/// Stores Security-related Meta-Information
	/// </summary>
    public class SecurityMetaInfoStore : MarshalByRefObject
	{
		/// <summary>
		/// Name of the configuration attribute that holds the security state.
		/// </summary>
		static readonly String SecurityStateAtt = "SecurityState";

		/// <summary>
		/// The HybridDictionary indexer returns null for a missing key, so GetMetaFor returns null
		/// and does not throw.
		/// </summary>
		readonly IDictionary m_Type2MetaInfo = new HybridDictionary();

		/// <summary>
		/// Obtains a lifetime service object to control the lifetime policy for this instance. (This instance doesn't allow lifetime lease)
		/// </summary>
		/// <returns>
		/// An object of type <see cref="T:System.Runtime.Remoting.Lifetime.ILease"></see> used to control the lifetime policy for this instance. This is the current lifetime service object for this instance if one exists; otherwise, a new lifetime service object initialized to the value of the <see cref="P:System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseManagerPollTime"></see> property.
		/// </returns>
		/// <exception cref="T:System.Security.SecurityException">The immediate caller does not have infrastructure permission.
		/// <see cref="F:System.Security.Permissions.SecurityPermissionFlag.Infrastructure"></see></exception>
		public override object InitializeLifetimeService()
		{
			// A null lease keeps this store alive for the life of the app domain.
			return null;
		}

        /// <summary>
        /// 构造元信息对象
        /// </summary>
        /// <param name="implementation">The implementation.</param>
        /// <returns></returns>
		public SecurityMetaInfo CreateMetaFromType(Type implementation)
		{
			// Always builds a new instance, replacing any earlier registration for this type.
			SecurityMetaInfo metaInfo = new SecurityMetaInfo();
			PopulateMetaInfoFromType(metaInfo, implementation);
			Register(implementation, metaInfo);
			return metaInfo;
		}

		private void PopulateMetaInfoFromType(SecurityMetaInfo metaInfo, Type implementation)
		{
			// The base-type walk stops here, so framework base methods are never scanned.
			if (implementation == typeof(object) || implementation == typeof(MarshalByRefObject))
				return;
            
			// DeclaredOnly limits each level to its own methods. The recursion below adds the base
			// classes, private methods included.
			MethodInfo[] methods = implementation.GetMethods(BindingFlags.Public |
				BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Instance);

			foreach(MethodInfo method in methods)
			{
				// With inherit set to true, an attribute on an overridden base method also counts.
				object[] securityAtt = method.GetCustomAttributes(typeof(SecurityAttribute), true);
				if (securityAtt.Length != 0)
				{
					metaInfo.Add(method, securityAtt[0] as SecurityAttribute);
				}
			}
			PopulateMetaInfoFromType(metaInfo, implementation.BaseType);
		}

		/// <summary>
		/// 根据配置文件生成元信息对象
		/// </summary>
		/// <param name="implementation">The implementation.</param>
		/// <param name="methods">The methods.</param>
		/// <param name="config">The config.</param>
		/// <returns></returns>
		public SecurityMetaInfo CreateMetaFromConfig(Type implementation, IList<MethodInfo> methods, IConfiguration config)
		{
            // An existing entry is reused, so configured methods are merged into attribute-derived
            // ones and override them.
            SecurityMetaInfo metaInfo = GetMetaFor(implementation);
            if (metaInfo == null)
            {
                metaInfo = new SecurityMetaInfo();
            }

			foreach(MethodInfo method in methods)
			{
				// Every listed method gets the same state, taken from a single config attribute.
				SecurityState securityState = ObtainSecurityState(implementation, method, config.Attributes[SecurityStateAtt]);
                metaInfo.Add(method, new SecurityAttribute(securityState));
			}

            Register(implementation, metaInfo);

			return metaInfo;
		}

        /// <summary>
        /// Gets the meta info for a given type.
        /// </summary>
        /// <param name="implementation">The implementation.</param>
        /// <returns>The SecurityMetaInfo for the requested implementation, null if non existing</returns>
		public SecurityMetaInfo GetMetaFor(Type implementation)
		{
			return m_Type2MetaInfo[implementation] as SecurityMetaInfo;
		}

		private SecurityState ObtainSecurityState(Type implementation, MethodInfo method, String state)
		{
			// A missing or empty value means Unspecified and is not an error.
			if ( String.IsNullOrEmpty(state) )
			{
				return SecurityState.Unspecified;
			}

			try
			{
				// Parsing ignores case, so "public" and "Public" match the same way.
				return (SecurityState)Enum.Parse(typeof(SecurityState), state, true);
			}
			catch (System.Exception)
			{
				// The error lists every valid name to help correct the configuration.
				String[] states = Enum.GetNames(typeof(SecurityState));
                String message = string.Format("The configuration for the class {0}, method {1}, has specified {2} on {3} attribute which is not supported. The possible values are {4}",
					                   implementation.FullName, method.Name, state, SecurityStateAtt, string.Join(", ", states));
				throw new FacilityException(message);
			}
		}

		private void Register(Type implementation, SecurityMetaInfo metaInfo)
		{
            m_Type2MetaInfo[implementation] = metaInfo;
		}
	}
}
