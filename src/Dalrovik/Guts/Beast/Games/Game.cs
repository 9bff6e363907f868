/*
 * Carries one game's server record across a Thrift protocol. It holds six required fields
 * (reference, owning profile, client version, object references, display name and last-played
 * time) plus an optional last action ID and an optional list of game objects. Read walks the
 * fields by ID until the stop marker, skips unknown or mistyped ones, then rejects the struct if
 * any required field is missing. Write follows the same layout: it always emits the required
 * fields and emits the optional ones only when they are non-null. GameServiceAdapterHelpers and
 * GameServiceAdapter copy these values onto game views.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Guts.Beast.Core;

namespace Dalrovik.Guts.Beast.Games
{
    public class Game : TAbstractBase, TBase
    {
        public Game()
        {
        }

        /// <summary>
        /// Sets only the six required fields. LastActionId and GameObjects stay null, so Write
        /// omits them until they are set.
        /// </summary>
        public Game(GameRef _ref, ProfileRef profileRef, Version clientVersion, List<ServiceObjectRef> objectReferences, string displayName, Timestamp lastPlayed) : this()
        {
            this.Ref = _ref;
            this.ProfileRef = profileRef;
            this.ClientVersion = clientVersion;
            this.ObjectReferences = objectReferences;
            this.DisplayName = displayName;
            this.LastPlayed = lastPlayed;
        }

        public GameRef Ref { get; set; }

        public ProfileRef ProfileRef { get; set; }

        public string LastActionId { get; set; }

        public List<GameObject> GameObjects { get; set; }

        public Version ClientVersion { get; set; }

        public List<ServiceObjectRef> ObjectReferences { get; set; }

        public string DisplayName { get; set; }

        public Timestamp LastPlayed { get; set; }

        public void Read (TProtocol iprot)
        {
            // There is one flag per required field. LastActionId and GameObjects have no flag, so
            // their absence is accepted.
            bool isset_gameRef = false;
            bool isset_profileRef = false;
            bool isset_clientVersion = false;
            bool isset_objectReferences = false;
            bool isset_displayName = false;
            bool isset_lastPlayed = false;

            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    // Each struct field is read into a fresh instance that replaces any earlier
                    // value, so if a field ID repeats on the wire, the last value wins.
                    case 1:
                      if (field.Type == TType.Struct) {
                        Ref = new GameRef();
                        Ref.Read(iprot);
                        isset_gameRef = true;
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    case 2:
                      if (field.Type == TType.Struct) {
                        ProfileRef = new ProfileRef();
                        ProfileRef.Read(iprot);
                        isset_profileRef = true;
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    // LastActionId is optional: if it is mistyped or absent, it keeps its previous
                    // value, which is null on a new object.
                    case 3:
                      if (field.Type == TType.String) {
                        LastActionId = iprot.ReadString();
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    case 4:
                      // The list is rebuilt and filled with exactly the number of elements given
                      // in the header. An empty list yields an empty, non-null GameObjects,
                      // whereas an absent field leaves it null, which the helper checks for.
                      if (field.Type == TType.List) {
                        {
                          GameObjects = new List<GameObject>();
                          TList _list5 = iprot.ReadListBegin();
                          for( int _i6 = 0; _i6 < _list5.Count; ++_i6)
                          {
                            GameObject _elem7 = new GameObject();
                            _elem7 = new GameObject();
                            _elem7.Read(iprot);
                            GameObjects.Add(_elem7);
                          }
                          iprot.ReadListEnd();
                        }
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    case 5:
                      // This Version has a Read method, so it is a Thrift struct rather than
                      // System.Version, which this file does not import.
                      if (field.Type == TType.Struct) {
                        ClientVersion = new Version();
                        ClientVersion.Read(iprot);
                        isset_clientVersion = true;
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    case 6:
                      // Read the same way as field 4, but this list is required, so its flag is
                      // set even when the list is empty.
                      if (field.Type == TType.List) {
                        {
                          ObjectReferences = new List<ServiceObjectRef>();
                          TList _list8 = iprot.ReadListBegin();
                          for( int _i9 = 0; _i9 < _list8.Count; ++_i9)
                          {
                            ServiceObjectRef _elem10 = new ServiceObjectRef();
                            _elem10 = new ServiceObjectRef();
                            _elem10.Read(iprot);
                            ObjectReferences.Add(_elem10);
                          }
                          iprot.ReadListEnd();
                        }
                        isset_objectReferences = true;
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    case 7:
                      // DisplayName is required, and GameServiceAdapterHelpers copies it onto the
                      // game view unchanged.
                      if (field.Type == TType.String) {
                        DisplayName = iprot.ReadString();
                        isset_displayName = true;
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    // LastPlayed is required, and GameServiceAdapterHelpers converts it into a UTC
                    // DateTime.
                    case 8:
                      if (field.Type == TType.Struct) {
                        LastPlayed = new Timestamp();
                        LastPlayed.Read(iprot);
                        isset_lastPlayed = true;
                      } else { 
                        TProtocolUtil.Skip(iprot, field.Type);
                      }
                      break;
                    default: 
                      TProtocolUtil.Skip(iprot, field.Type);
                      break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Every missing required field throws the same INVALID_DATA exception, which does not
            // say which field is missing. Fields read before the throw remain assigned.
            if (!isset_gameRef)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_profileRef)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_clientVersion)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_objectReferences)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_displayName)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_lastPlayed)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Fields are written in ID order from 1 to 8, and the stop field that follows them ends
        /// the reader's loop.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Game");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "ref";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // Required structs are written without null checks, so Ref, ProfileRef, ClientVersion
            // and LastPlayed must be set or their Write call throws NullReferenceException.
            Ref.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "profileRef";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            ProfileRef.Write(oprot);
            oprot.WriteFieldEnd();
            // When an optional field is null it is omitted, so a reader sees it as absent and
            // leaves its own value null.
            if (LastActionId != null) {
              field.Name = "lastActionId";
              field.Type = TType.String;
              field.ID = 3;
              oprot.WriteFieldBegin(field);
              oprot.WriteString(LastActionId);
              oprot.WriteFieldEnd();
            }
            if (GameObjects != null) {
              if (GameObjects != null) {
                field.Name = "gameObjects";
                field.Type = TType.List;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                {
                  // The header states the struct element type and the count, and the elements
                  // follow one after another.
                  oprot.WriteListBegin(new TList(TType.Struct, GameObjects.Count));
                  foreach (GameObject _iter11 in GameObjects)
                  {
                      _iter11.Write(oprot);
                  }
                  oprot.WriteListEnd();
                }
                oprot.WriteFieldEnd();
              }
            }
            field.Name = "clientVersion";
            field.Type = TType.Struct;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            ClientVersion.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "objectReferences";
            field.Type = TType.List;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            {
              // ObjectReferences must be non-null because its Count is read here. An empty list is
              // written as a zero-count header and still passes the reader's required check.
              oprot.WriteListBegin(new TList(TType.Struct, ObjectReferences.Count));
              foreach (ServiceObjectRef _iter12 in ObjectReferences)
              {
                  _iter12.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "displayName";
            field.Type = TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(DisplayName);
            oprot.WriteFieldEnd();
            field.Name = "lastPlayed";
            field.Type = TType.Struct;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            LastPlayed.Write(oprot);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Value equality over all eight fields. Lists are compared by contents through
        /// TCollections, and two nulls count as equal.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as Game;
            if (other == null)
              return false;
            if (ReferenceEquals(this, other))
              return true;
            return System.Object.Equals(Ref, other.Ref) && 
                System.Object.Equals(ProfileRef, other.ProfileRef) && 
                System.Object.Equals(LastActionId, other.LastActionId) && 
                TCollections.Equals(GameObjects, other.GameObjects) && 
                System.Object.Equals(ClientVersion, other.ClientVersion) && 
                TCollections.Equals(ObjectReferences, other.ObjectReferences) && 
                System.Object.Equals(DisplayName, other.DisplayName) && 
                System.Object.Equals(LastPlayed, other.LastPlayed);
        }

        /// <summary>
        /// Each step multiplies the running value by 397 and XORs in the next field's hash, so
        /// field order affects the result. A null LastActionId contributes 0. For example, if the
        /// first two hashes are 3 and 1, the value after two steps is (3*397)^1 = 1191^1 = 1190.
        /// The required struct and string fields must be non-null here.
        /// </summary>
        public override int GetHashCode() {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ Ref.GetHashCode();
            hashcode = (hashcode * 397) ^ ProfileRef.GetHashCode();
            hashcode = (hashcode * 397) ^ (LastActionId == null ? 0 : LastActionId.GetHashCode());
            hashcode = (hashcode * 397) ^ TCollections.GetHashCode(GameObjects);
            hashcode = (hashcode * 397) ^ ClientVersion.GetHashCode();
            hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ObjectReferences);
            hashcode = (hashcode * 397) ^ DisplayName.GetHashCode();
            hashcode = (hashcode * 397) ^ LastPlayed.GetHashCode();
            return hashcode;
        }

        /// <summary>
        /// Optional fields are printed only when they are set. Null struct fields print as
        /// &lt;null&gt;, and lists are appended as the list objects themselves.
        /// </summary>
        public override string ToString()
        {
            var __sb = new StringBuilder("Game(");
            __sb.Append(", Ref: ");
            __sb.Append(Ref == null ? "<null>" : Ref.ToString());
            __sb.Append(", ProfileRef: ");
            __sb.Append(ProfileRef == null ? "<null>" : ProfileRef.ToString());
            if (LastActionId != null) {
              __sb.Append(", LastActionId: ");
              __sb.Append(LastActionId);
            }
            if (GameObjects != null) {
              __sb.Append(", GameObjects: ");
              __sb.Append(GameObjects);
            }
            __sb.Append(", ClientVersion: ");
            __sb.Append(ClientVersion == null ? "<null>" : ClientVersion.ToString());
            __sb.Append(", ObjectReferences: ");
            __sb.Append(ObjectReferences);
            __sb.Append(", DisplayName: ");
            __sb.Append(DisplayName);
            __sb.Append(", LastPlayed: ");
            __sb.Append(LastPlayed == null ? "<null>" : LastPlayed.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
