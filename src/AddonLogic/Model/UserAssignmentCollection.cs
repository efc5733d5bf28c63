/*
 * Holds user license assignments and answers whether a user is licensed, treating three built-in
 * support user names as always licensed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.AddonLogic.Model
{
    public class UserAssignment {
        public UserAssignment(string username, string name, bool assigned, string userId) {
            Username = username;
            Name = name;
            Assigned = assigned;
            UserId = userId;
        }
		/// <summary>
		/// Leaves Name and UserId null.
		/// </summary>
		public UserAssignment(string username, bool assigned) {
			Username = username;			
			Assigned = assigned;
		}

        public string Username { get; private set; }
        public string Name { get; private set; }
        public string UserId { get; private set; }
        public bool Assigned { get; private set; }
    }

    public class UserAssignmentCollection : List<UserAssignment> {        
        public int GetAssigmentCount()
        {
            // Counts only entries with Assigned true, so users who are listed but unassigned are
            // excluded.
            return this.Count(userAssignment => userAssignment.Assigned);
        }

        public Boolean HasUserALicense(string username) {
            // These names match case-sensitively, while the list lookup below ignores case, so
            // "support" is licensed only if assigned.
            if (username == "Support" || username == "_PSU_1" || username == "_PSU_2") {
                return true;
            }

            return this.Any(userAssignment => userAssignment.Username.ToUpperInvariant() == username.ToUpperInvariant() && userAssignment.Assigned);            
        }

        public Boolean UserIsDifferentSupportUser(string username)
        {
            // A null name gives false; otherwise the same three exact names as above give true.
            if (username != null)
            {
                if (username == "Support" || username == "_PSU_1" || username == "_PSU_2")
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}
