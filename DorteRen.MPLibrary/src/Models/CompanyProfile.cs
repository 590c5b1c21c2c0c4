/*
 * Identifies a company group: Id is required and a null one throws ArgumentNullException, while
 * Name may be null and is then sent as null.
 */
using System;

namespace DorteRen.MPLibrary.Models
{
    public class CompanyProfile
    {
        public CompanyProfile(string id, string name = default)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }
}
