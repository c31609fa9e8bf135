/*
 * Pairs a non-null display name with a GUID, and bases equality, hashing and ordering on the GUID
 * alone, so the name is only descriptive. Instances come from three places: the public
 * constructor, which generates a fresh GUID; CreateIdentifierFromGuid, which reuses a known GUID;
 * and Empty. All three go through the private constructor, which rejects a null name. The == and
 * != operators route through Equals, and IsEmpty recognises any instance whose GUID is Guid.Empty.
 */
using System;

namespace Utilities.DorveTo
{
    /// <summary>
    /// Class that represents an identifier that has a friendly name and a unique guid associated with it.
    /// </summary>
    [Serializable]
    public class Identifier : IComparable<Identifier>
    {
        /// <summary>
        /// The identifier friendly name to be used.
        /// </summary>
        readonly string identifierFriendlyName;
        /// <summary>
        /// The unique guid (<see cref="Guid"/>) to use.
        /// </summary>
        Guid uniqueGuid;

        /// <summary>
        /// Constructor for the identifier class with a friendly name and unique guid passed in.
        /// </summary>
        /// <param name="identifierFriendlyName">The string name for the identifier. This is not unique.</param>
        /// <param name="uniqueGuid">The <see cref="Guid"/> for this identifier.</param>
        /// <exception cref="ArgumentNullException">IdentifierFriendlyName is required for this instantiation.</exception>
        Identifier(string identifierFriendlyName, Guid uniqueGuid)
        {
            // Only null is rejected; an empty or whitespace name is accepted as is.
            if (identifierFriendlyName == null)
            {
                throw new ArgumentNullException("identifierFriendlyName");
            }
            this.identifierFriendlyName = identifierFriendlyName;
            // uniqueGuid is assigned only here, so an instance's equality and hash code stay fixed
            // for its lifetime, which keeps it usable as a dictionary key.
            this.uniqueGuid = uniqueGuid;
        }

        /// <summary>
        /// Constructor that just takes in a name. This constructor will also generate
        /// a new unique guid for the identifier.
        /// </summary>
        /// <param name="identifierFriendlyName">The string name for the identifier. This is not unique.</param>
        public Identifier(string identifierFriendlyName)
            : this(identifierFriendlyName, Guid.NewGuid())
        {
        }

        /// <summary>
        /// The unique identifier friendly name.
        /// </summary>
        /// This property returns the identifier friendly name and is read only.
        public string IdentifierFriendlyName
        {
            get
            {
                return identifierFriendlyName;
            }
        }

        /// <summary>
        /// The guid represented as a <see langword="string"/>.
        /// </summary>
        public string GUIDString
        {
            get
            {
                // Guid.ToString() uses the default hyphenated 32-digit hex format, so this string
                // can be turned back into the same GUID with Guid.Parse.
                return uniqueGuid.ToString();
            }
        }

        /// <summary>
        /// <para>To string implementation.</para>
        /// This uses the identifier friendly name to report the humar readable portion of the identifier.
        /// </summary>
        /// <returns>The identifier friendly name.</returns>
        public override string ToString()
        {
            return identifierFriendlyName;
        }

        /// <summary>
        /// Override of GetHashCode.
        /// </summary>
        /// <returns>Hash code for the <see cref="Guid"/> of this <see cref="Identifier"/>.</returns>
        public override int GetHashCode()
        {
            // Hashing only the GUID keeps this consistent with Equals: identifiers that are equal
            // by GUID but differ in name get the same hash code.
            return uniqueGuid.GetHashCode();
        }

        /// <summary>
        /// Checks for equality. We use object.ReferenceEquals for reference check. The rest of the code will check the
        /// equality of the guids.
        /// </summary>
        /// <param name="other">The other object to check equality against.</param>
        /// <returns><see langword="true"/> if equal, <see langword="false"/> if not.</returns>
        public override bool Equals(object other)
        {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            // Names are ignored, so CreateIdentifierFromGuid("A", g) equals
            // CreateIdentifierFromGuid("B", g). The is check also admits instances of derived
            // types.
            return other is Identifier && uniqueGuid == (other as Identifier).uniqueGuid;
        }

        /// <summary>
        /// A conforming<see cref="IComparable"/> implementation for sorting identifiers.
        /// </summary>
        /// <param name="other">The other identifier to compare against.</param>
        /// <returns>An integer representative of the two identifiers. Result is for sorting.</returns>
        public int CompareTo(Identifier other)
        {
            // Ordering follows Guid.CompareTo, not the friendly name, so a sorted list is not
            // alphabetical. It agrees with Equals in that equal GUIDs compare as 0.
            return uniqueGuid.CompareTo(other.uniqueGuid);
        }

        /// <summary>
        /// Overloaded == operator.
        /// </summary>
        /// <param name="identifier1">The first <see cref="Identifier"/> to use in the <see langword="=="/> operator.</param>
        /// <param name="identifier2">The second <see cref="Identifier"/> to use in the <see langword="=="/> operator.</param>
        /// <returns><see langword="true"/> if equal, <see langword="false"/> otherwise.</returns>
        public static bool operator ==(Identifier identifier1, Identifier identifier2)
        {
            // ReferenceEquals is used instead of == because comparing with == here would call this
            // operator again and recurse without end.
            if (object.ReferenceEquals(identifier1, null))
            {
                if (object.ReferenceEquals(identifier2, null))
                {
                    return true;
                }

                return false;
            }

            // identifier1 is non-null here, so Equals can be called on it, and Equals returns
            // false when identifier2 is null.
            return identifier1.Equals(identifier2);
        }

        /// <summary>
        /// Overloaded != operator.
        /// </summary>
        /// <param name="identifier1">The first <see cref="Identifier"/> to use in the corresponding <see langword="!="/> operator.</param>
        /// <param name="identifier2">The second <see cref="Identifier"/> to use in the corresponding <see langword="!="/> operator.</param>
        /// <returns><see langword="true"/> if NOT equal, <see langword="false"/> otherwise.</returns>
        public static bool operator !=(Identifier identifier1, Identifier identifier2)
        {
            // Defined through == so the two operators always give opposite results, including for
            // null operands.
            return !(identifier1 == identifier2);
        }

        /// <summary>
        /// Creates an <see cref="Identifier"/> from passed in arguments for friendly name and unique <see cref="Guid"/>.
        /// </summary>
        /// <param name="identifierFriendlyName">The name to use for the identifier.</param>
        /// <param name="guid">The <see cref="Guid"/> to set the <see cref="Identifier"/> instance unique identifier to.</param>
        /// <returns>An instance of <see cref="Identifier"/>.</returns>
        public static Identifier CreateIdentifierFromGuid(string identifierFriendlyName, Guid guid)
        {
            // Unlike the public constructor, this keeps the caller's GUID, which lets an
            // identifier be rebuilt from a stored value. A null name throws ArgumentNullException.
            return new Identifier(identifierFriendlyName, guid);
        }

        /// <summary>
        /// Static property that returns an empty <see cref="Identifier"/>.
        /// </summary>
        /// This property is read only.
        public static Identifier Empty
        {
            get
            {
                // A new instance is built on every call, but because equality uses the GUID, each
                // result equals every other Empty result and any identifier created with
                // Guid.Empty.
                return new Identifier("Empty", Guid.Empty);
            }
        }

        /// <summary>
        /// Gets if this object IsEmpty.
        /// That is, if its unique <see cref="Guid"/> is <see cref="Guid.Empty"/>.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Checks only the GUID, so CreateIdentifierFromGuid("x", Guid.Empty).IsEmpty is
                // true even though its name differs from that of the Empty property.
                return uniqueGuid == Guid.Empty;
            }
        }


    }
}
