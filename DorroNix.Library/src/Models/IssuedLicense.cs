/*
 * Represents a license issued by the server. Newtonsoft.Json builds instances through a protected
 * constructor, so outside code gets them only from JSON or from subclasses. CheckLicense decides
 * whether the license applies to a given user and product.
 */
using Newtonsoft.Json;
using DorroNix.Library.Enums;
using Exceptionless;

namespace DorroNix.Library.Models
{


    public class IssuedLicense
    {
        private DateTimeOffset _expiration;
        public Guid TrafficId {  get; init; }
        public Guid ProductId { get; init; }

        public Guid UserId { get;init; }

        public Guid? DeviceId { get;init ; }

        public Guid? LicenseId {  get; init; }

        public Guid? CompanyId { get; init; }
                public Guid? UniversityId { get; init; }

        public string LicenseOwner { get; init; }
     
        public AccessType Access { get; init; }
        public string ErrorMessage { get; init;}

        public DateTimeOffset Expiration
        {
             get
            {
                return _expiration;
            }
            init
            {
                _expiration=value;
            }
        }
        /// <summary>
        /// Lets subclasses move the expiration after construction, which the init-only Expiration
        /// setter cannot do; this is why a backing field exists.
        /// </summary>
        protected void SetNewExpiration(DateTimeOffset expiration)
        {
            _expiration = expiration;
        }



        [JsonConstructor]
        protected IssuedLicense() {

        }

        /// <summary>
        /// Checks the user, then the product, then the access level, and returns the first failure
        /// found. A NoAccess license reports its deserialized ErrorMessage, which may be null.
        /// </summary>
        public (bool IsValid,string Error) CheckLicense(Guid userId,Guid productId)
        {

            if (UserId!=userId)
            {
                return (false, "License is not assigned to the user");
            }

              if (ProductId!=productId)
            {
                return (false, "License is not valid for this product");
            }

            if (Access==AccessType.NoAccess)
            {
                return (false, ErrorMessage);

            }
                       

            return (true, "Ok");
        }

    }
}
