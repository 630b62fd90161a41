/*
 * Decides whether the current Windows user holds a set of file system rights on a directory by
 * walking the directory's access rules. Each rule is matched first against the user's own security
 * identifier and then against each group the user belongs to. A matching rule yields an allow or a
 * deny flag, and the flags from all rules are ORed into one IOPermissionState. Scanning stops at
 * the first deny, and the result is true only when some rule allowed the rights and none denied
 * them.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SelroLin.JaldaRen
{
	public static class PermissionVerifier
	{
		public static bool VerifyPermissionInDirectory(string path, FileSystemRights rights)
		{
			// An empty path is rejected the same way as a null one.
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException(nameof(path));
			}

			var user = WindowsIdentity.GetCurrent();
			if (user == null)
			{
				throw new ArgumentNullException(nameof(user));
			}
			if (user.User == null)
			{
				throw new ArgumentNullException("user.User");
			}

			return VerifyPermission(Directory.GetAccessControl(path), rights, user);
		}

		private static bool VerifyPermission(DirectorySecurity directorySecurity,
		                                     FileSystemRights rights,
		                                     WindowsIdentity user)
		{
			// Both explicit and inherited rules are returned, with identities as SIDs so they
			// compare directly with user.User and the group SIDs.
			var rules = directorySecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));
			var permission = IOPermissionState.Empty;

			foreach (FileSystemAccessRule rule in rules)
			{
				var rulePermission = TestPermission(rule, rights, user);
				permission.Union(rulePermission);

				// Union only ORs flags, so once Deny is set no later rule can make Value true, and
				// the loop can stop.
				if (permission.Deny)
				{
					break;
				}
			}

			return permission.Value;
		}

		private static IOPermissionState TestPermission(FileSystemAccessRule rule,
		                                                FileSystemRights rights,
		                                                WindowsIdentity user)
		{
			var userPermission = TestUserPermission(rule, rights, user);
			// A deny on the user's own SID already decides this rule, so the groups are not
			// examined.
			if (userPermission.Deny)
			{
				return userPermission;
			}

			var groupPermission = TestGroupsPermission(rule, rights, user);
			userPermission.Union(groupPermission);

			return userPermission;
		}

		private static IOPermissionState TestGroupsPermission(FileSystemAccessRule rule,
		                                                      FileSystemRights rights,
		                                                      WindowsIdentity user)
		{
			var permission = IOPermissionState.Empty;
			var windowsPrincipal = new WindowsPrincipal(user);

			foreach (var group in user.Groups)
			{
				// Each group is cast to SecurityIdentifier and counts only if the principal
				// reports it as a role it holds.
				if (windowsPrincipal.IsInRole((SecurityIdentifier)group))
				{
					var groupPermission = TestGroupPermission(rule, group, rights);
					permission.Union(groupPermission);

					if (permission.Deny)
					{
						break;
					}
				}
			}

			return permission;
		}

		private static IOPermissionState TestGroupPermission(FileSystemAccessRule rule,
		                                                     IdentityReference group,
		                                                     FileSystemRights rights)
		{
			// A rule for any other identity contributes Empty, which leaves the running union
			// unchanged.
			if (!group.Equals(rule.IdentityReference))
			{
				return IOPermissionState.Empty;
			}

			return GetPermission(rule, rights);
		}

		private static IOPermissionState TestUserPermission(FileSystemAccessRule rule,
		                                                    FileSystemRights rights,
		                                                    WindowsIdentity user)
		{
			if (!user.User.Equals(rule.IdentityReference))
			{
				return IOPermissionState.Empty;
			}

			return GetPermission(rule, rights);
		}

		private static IOPermissionState GetPermission(FileSystemAccessRule rule,
		                                               FileSystemRights rights)
		{
			// A rule sets at most one flag: Deny for a deny rule or Allow for an allow rule, and
			// only when it covers every requested right.
			var permission = IOPermissionState.Empty;

			if (rule.AccessControlType == AccessControlType.Deny)
			{
				if (RuleContainsRights(rule, rights))
				{
					permission.Deny = true;
				}
			}
			else if (rule.AccessControlType == AccessControlType.Allow &&
					 RuleContainsRights(rule, rights))
			{
				permission.Allow = true;
			}

			return permission;
		}

		private static bool RuleContainsRights(FileSystemAccessRule rule, FileSystemRights rights)
		{
			// All requested bits must be in the rule. For example, Write against a Modify rule
			// gives (Write & Modify) == Write, which is true; against a Read rule the AND is 0,
			// which is false.
			return (rights & rule.FileSystemRights) == rights;
		}
	}
}
