using System;
using System.Reflection;
using System.Collections.Generic;

namespace Welvarix.FrameBase.Security
{
	/// <summary>
	/// Security Meta informations for a type
	/// </summary>
    public class SecurityMetaInfo : MarshalByRefObject
	{
		/// <summary>
		/// Keyed by the exact MethodInfo instance, so a method reached through a different
		/// reflected type or a constructed generic needs its own entry.
		/// </summary>
		readonly Dictionary<MethodInfo, SecurityAttribute> m_Method2Att;
        /// <summary>
        /// Only key presence matters here; it marks methods already checked and found to have no
        /// security attribute, so reflection runs once per method.
        /// </summary>
        private readonly Dictionary<MethodInfo, string> m_NotSecurityCache;
        private readonly object m_Locker = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityMetaInfo"/> class.
		/// </summary>
        public SecurityMetaInfo()
		{
			m_Method2Att = new Dictionary<MethodInfo, SecurityAttribute>();
            m_NotSecurityCache = new Dictionary<MethodInfo, string>();
		}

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
			// A null lease means the remoting object never expires while the app domain lives.
			return null;
		}

		/// <summary>
		/// Adds the specified method info and its attribute.
		/// </summary>
		/// <param name="method">The method info.</param>
		/// <param name="attribute">The attribute.</param>
		public void Add(MethodInfo method, SecurityAttribute attribute)
		{
			// The indexer overwrites, so adding the same method again replaces its attribute
			// instead of throwing.
			m_Method2Att[method] = attribute;
		}

		/// <summary>
		/// Gets the method informations.
		/// </summary>
		/// <value>The Informations about the methods.</value>
		public IEnumerable<MethodInfo> Methods
		{
			get
			{
				// Returns a new list of the keys, so callers can enumerate it while entries are
				// being added.
				List<MethodInfo> list = new List<MethodInfo>(m_Method2Att.Count);
				list.AddRange(m_Method2Att.Keys);
				return list;
			}
		}

		/// <summary>
		/// Determines whether the specified method info is known by this instance and has a security attribute.
		/// </summary>
		/// <param name="info">The method info.</param>
		/// <returns>
		/// 	<c>true</c> if the specified method info contains; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(MethodInfo info)
		{
            lock (m_Locker)
            {
                if (m_Method2Att.ContainsKey(info))
                    return true;

                // Known negatives are answered without repeating the reflection lookup.
                if (m_NotSecurityCache.ContainsKey(info))
                    return false;

                // si la méthode est une méthode de type générique, il faut vérifier qu'il n'y a pas
                // d'attributs sur la méthode elle même
                if (info.DeclaringType.IsGenericType || info.IsGenericMethod)
                {
                    // Generic methods are looked up on the method itself, and the result is cached
                    // either way.
                    return IsGenericMethodSecurity(info);
                }

                // A plain method that was never registered is not cached, so the lookup stays
                // cheap.
                return false;
            }
		}

		/// <summary>
		/// Gets the security attribute for the specified methodInfo
		/// </summary>
		/// <param name="methodInfo">The method info.</param>
		/// <returns>The <see cref="SecurityAttribute"/> that belongs to the method.</returns>
		public SecurityAttribute GetSecurityAttributeFor(MethodInfo methodInfo)
		{
            lock (m_Locker)
            {
                // Throws KeyNotFoundException for an unknown method; call Contains first.
                return m_Method2Att[methodInfo];
            }
		}

        /// <summary>
        /// Runs only inside the lock taken by Contains, because it writes to both dictionaries.
        /// </summary>
        private bool IsGenericMethodSecurity(MethodInfo info)
        {
            object[] securityAttribute = info.GetCustomAttributes(typeof (SecurityAttribute), true);
            if (securityAttribute.Length > 0)
            {
                // Only the first matching attribute is used.
                Add(info, securityAttribute[0] as SecurityAttribute);
                return true;
            }

            m_NotSecurityCache[info] = string.Empty;
            return false;
        }
	}
}
