/*
 * Input for a license group. Only Id is positional, and it is not null-checked here; a null Id
 * fails later in GroupRequest. Software keeps the caller's collection reference, so it is
 * enumerated only at serialization.
 */
using DorteRen.MPLibrary.Enums;
using System;
using System.Collections.Generic;

namespace DorteRen.MPLibrary.Models
{
    public class LicenseProfile
    {
        public LicenseProfile(string id, string owner = null, IEnumerable<string> software = default, LicenseType? type = default, int? licenses = default)
        {
            Id = id;
            Owner = owner;
            Software = software;
            Type = type;
            Licenses = licenses;
        }

        public string Id { get; }
        public string Owner { get; }
        public IEnumerable<string> Software { get; }
        public LicenseType? Type { get; }
        public int? Licenses { get; }
    }
}
