/*
 * Packs one gib into a network message and later rebuilds it in the scene. A struct is filled from
 * a live Gib, then written as an untagged ushort gib ID followed by tagged fields and a closing
 * 255. On read, a struct is built from the prefab for that ID, and each tag that arrives
 * overwrites its field. ApplyValuesToGib and InstantiateGib push the stored values onto a Gib and
 * link the two both ways. Subclasses add their own tagged block through the extra-data hooks and
 * apply their own values last.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using System;
using UnityEngine;

namespace Tallowmere2
{
    [Serializable]
    public class GibStruct : NetworkedTallowClass, INetworkMessageStruct
    {
        // Header Bytes
        private const byte HeaderByte_Position = 1;
        /// <summary>
        /// Each tag byte comes right before exactly one field. Reader and writer must agree on
        /// these values, so one may not change on one side only.
        /// </summary>
        private const byte HeaderByte_Velocity = 2;
        private const byte HeaderByte_AngularVelocity = 3;
        private const byte HeaderByte_LocalRotationZ = 4;
        private const byte HeaderByte_UseLayer_Behind = 5;
        private const byte HeaderByte_IsFacingEast = 6;
        private const byte HeaderByte_EXTRA_CUSTOM_GIB_DATA = 7;
        private const byte HeaderByte_ParentDungeonRoomNetID = 8;
        private const byte HeaderByte_NetID = 9;
        private const byte HeaderByte_GibStructType = 10;
        private const byte HeaderByte_ParentCreatureBodyPositionFixerData = 11;
        private const byte HeaderByte_BirthingCreatureNetID = 12;
        /// <summary>
        /// Closes the tagged list. The reader returns as soon as it sees this byte and leaves any
        /// later bytes for the caller.
        /// </summary>
        private const byte HeaderByte_END = 255;



        /// <summary>
        /// Written first, untagged, as a ushort. The reader uses it to pick the prefab that seeds
        /// every field not sent.
        /// </summary>
        [Header("Gib Struct")]
        public GibID id;

        public Vector2 position;
        public Vector2 velocity;
        public float angularVelocity;
        public float localRotationZ;
        public bool useLayer_behind;

        /// <summary>
        /// Sent only when true. On read, an absent tag leaves whatever the newly built struct
        /// holds.
        /// </summary>
        [SerializeField]
        private bool _isFacingEast;
        public bool IsFacingEast { get { return _isFacingEast; } set { _isFacingEast = value; } }

        /// <summary>
        /// Always written, as is netID, even when unset.
        /// </summary>
        public NetID parentDungeonRoomNetID;
        public GibStructType type;
        public NetID birthingCreatureNetID;

        /// <summary>
        /// Runtime link to the scene object; it is never serialized.
        /// </summary>
        [Header("Assigned @ Runtime")]
        public Gib gib;
        /// <summary>
        /// Copied from the gib and not sent, so a received struct takes it from the prefab. It
        /// picks Master or Temp in AppropriateNetIDType.
        /// </summary>
        public bool isImportant;

        /// <summary>
        /// Set only when a parent body center point was given or its tag was read. It is sent as a
        /// single tag followed by the world position.
        /// </summary>
        [Header("Assigned @ Runtime - WorldObjectPositionFixer helper data")]
        public bool positionFixer_usesParentCreatureBodyData;
        public Vector2 positionFixer_parentCreatureBodyCenterPointWorldPosition;

        #region Constructor

        #region Contructors
        /// <summary>
        /// Leaves every field at its default. Subclass constructors call
        /// _CONSTRUCTOR_ApplyBaseValuesFromGib themselves.
        /// </summary>
        public GibStruct() { }

        public GibStruct(Gib gib, bool isBeingCreatedFromPrefab, Transform parentCreatureBodyCenterPoint)
        {
            _CONSTRUCTOR_ApplyBaseValuesFromGib(gib, isBeingCreatedFromPrefab, parentCreatureBodyCenterPoint);
        }

        /// <summary>
        /// Position and importance always come from the gib. Motion, rotation, layer and facing are
        /// copied only for a live gib, and the last three only if the gib supports them; the rest
        /// stay at default and are skipped on write.
        /// </summary>
        protected void _CONSTRUCTOR_ApplyBaseValuesFromGib(Gib gib, bool isBeingCreatedFromPrefab, Transform parentCreatureBodyCenterPoint)
        {
            id = gib.id;
            Transform gibTransform = gib.transform;
            position = gibTransform.position;

            Rigidbody2D gibRigidbody = gib.thisRigidbody;
            isImportant = gib.isImportant;

            // For a prefab, velocity and spin stay zero, so a fresh gib starts still.
            if (!isBeingCreatedFromPrefab)
            {
                velocity = gibRigidbody.velocity;

                angularVelocity = gibRigidbody.angularVelocity;

                if (gib.CanRotate)
                {
                    localRotationZ = gibTransform.localEulerAngles.z;
                }

                if (gib.SortingLayerCanChange)
                {
                    useLayer_behind = gib.IsUsingLayerBehind;
                }

                if (gib.CanFlipSideToSide)
                {
                    IsFacingEast = gibTransform.localScale.x > 0;
                }
            }

            // Unity's null test, so a destroyed transform counts as absent.
            if (parentCreatureBodyCenterPoint)
            {
                positionFixer_usesParentCreatureBodyData = true;
                positionFixer_parentCreatureBodyCenterPointWorldPosition = parentCreatureBodyCenterPoint.position;
            }
        }

        #endregion


        #region New From Net Data Reader

        /// <summary>
        /// Must mirror AddBytesToWriter: a ushort ID, then tags until 255. The struct built from
        /// the prefab supplies every field the stream leaves out.
        /// </summary>
        public static GibStruct NewFromReader(NetDataReader reader)
        {
            GibID id = (GibID)reader.GetUShort();
            Gib gibPrefab = Database.Global.GetGibPrefabByID(id);

            Transform parentCreatureBodyCenterPoint = null;
            GibStruct gibStruct = gibPrefab.CreateNewGibStruct(false, true, parentCreatureBodyCenterPoint);
            gibStruct._ImportDataFromReader(reader);
            return gibStruct;
        }

        #endregion
        #endregion

        /// <summary>
        /// Moves the prefab itself to the stored position before the container creates from it; the
        /// prefab keeps that position afterwards.
        /// </summary>
        public void InstantiateGib()
        {
            Gib gibPrefab = db.GetGibPrefabByID(id);
            gibPrefab.transform.position = position;

            GibContainer gibContainer = gibPrefab.container;
            Gib gib = gibContainer.CreateGibFromPrefab(gibPrefab);
            ApplyValuesToGib(gib);
            gib.OnGibStart();

            // ApplyValuesToGib has already set the rigidbody values. Setting them again after
            // OnGibStart makes the stored velocity and spin replace anything the start code
            // changed.
            ApplyRigidbodyValuesToGib();
        }

        /// <summary>
        /// A zero ushort means no birthing creature; the writer uses the same test.
        /// </summary>
        public bool WasBirthedByCreature => birthingCreatureNetID.ushortValue > 0;

        public NetIDType AppropriateNetIDType => isImportant ? NetIDType.Master : NetIDType.Temp;

        public bool IsEliteHead => type == GibStructType.EliteHead;

        #region Read/Write

        /// <summary>
        /// Reads tags in any order until 255 or the end of the data. A tag not listed here consumes
        /// only its own byte.
        /// </summary>
        public void _ImportDataFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch (headerByte)
                {
                    case HeaderByte_END: return;

                    case HeaderByte_Position: position = reader.GetVector2(); break;
                    case HeaderByte_Velocity: velocity = reader.GetVector2(); break;
                    case HeaderByte_AngularVelocity: angularVelocity = reader.GetFloat(); break;
                    case HeaderByte_LocalRotationZ: localRotationZ = reader.GetFloat(); break;
                    case HeaderByte_UseLayer_Behind: useLayer_behind = reader.GetBool(); break;
                    case HeaderByte_IsFacingEast: IsFacingEast = reader.GetBool(); break;
                    // Hands off to the subclass, which reads its own nested tags up to its own end
                    // byte. The base hook reads nothing.
                    case HeaderByte_EXTRA_CUSTOM_GIB_DATA: _ImportExtraDataFromReader(reader); break;
                    case HeaderByte_ParentDungeonRoomNetID: parentDungeonRoomNetID = new NetID(reader); break;
                    case HeaderByte_NetID: netID = new NetID(reader); break;
                    case HeaderByte_GibStructType: type = (GibStructType)reader.GetByte(); break;

                    // The tag alone turns the flag on; no bool follows it.
                    case HeaderByte_ParentCreatureBodyPositionFixerData:
                        positionFixer_usesParentCreatureBodyData = true;
                        positionFixer_parentCreatureBodyCenterPointWorldPosition = reader.GetVector2();
                        break;
                    case HeaderByte_BirthingCreatureNetID: birthingCreatureNetID = new NetID(reader); break;
                }
            }
        }

        /// <summary>
        /// Overridden by subclasses whose UsesCustomExtendedData is true.
        /// </summary>
        protected virtual void _ImportExtraDataFromReader(NetDataReader reader) { }

        /// <summary>
        /// Default values are left out: zero vectors and floats, false bools, the Generic type and
        /// a zero birthing ID. The reader then keeps what its prefab-built struct holds. Example: a
        /// resting gib at (3, 1) with zero rotation, facing west, writes only its ID, position,
        /// room ID, net ID and 255.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((ushort)id);

            if (position != Vector2.zero)
            {
                writer.Put(HeaderByte_Position);
                writer.Put(position);
            }

            if (velocity != Vector2.zero)
            {
                writer.Put(HeaderByte_Velocity);
                writer.Put(velocity);
            }

            if (angularVelocity != 0)
            {
                writer.Put(HeaderByte_AngularVelocity);
                writer.Put(angularVelocity);
            }

            if (localRotationZ != 0)
            {
                writer.Put(HeaderByte_LocalRotationZ);
                writer.Put(localRotationZ);
            }

            if (useLayer_behind)
            {
                writer.Put(HeaderByte_UseLayer_Behind);
                writer.Put(useLayer_behind);
            }

            if (_isFacingEast)
            {
                writer.Put(HeaderByte_IsFacingEast);
                writer.Put(_isFacingEast);
            }

            // The subclass block follows this tag directly and must end with its own end byte,
            // because the base reader gives it control until it returns.
            if (UsesCustomExtendedData)
            {
                writer.Put(HeaderByte_EXTRA_CUSTOM_GIB_DATA);
                _AddBytesToWriter(writer);
            }

            writer.Put(HeaderByte_ParentDungeonRoomNetID);
            parentDungeonRoomNetID.AddBytesToWriter(writer);

            writer.Put(HeaderByte_NetID);
            netID.AddBytesToWriter(writer);

            if (type != GibStructType.Generic)
            {
                writer.Put(HeaderByte_GibStructType);
                writer.Put((byte)type);
            }

            if (positionFixer_usesParentCreatureBodyData)
            {
                writer.Put(HeaderByte_ParentCreatureBodyPositionFixerData);
                writer.Put(positionFixer_parentCreatureBodyCenterPointWorldPosition);
            }

            if (birthingCreatureNetID.ushortValue > 0)
            {
                writer.Put(HeaderByte_BirthingCreatureNetID);
                birthingCreatureNetID.AddBytesToWriter(writer);
            }

            // Always written last, even when no optional tag was written.
            writer.Put(HeaderByte_END);
        }

        /// <summary>
        /// A subclass returns true to have the block from _AddBytesToWriter written.
        /// </summary>
        protected virtual bool UsesCustomExtendedData => false;

        protected virtual void _AddBytesToWriter(NetDataWriter writer) { }

        #endregion







        #region Misc Functions

        /// <summary>
        /// Order matters. The transform is set first, then the gib's own hook runs and may read the
        /// struct (a body part checks IsEliteHead). After that come scale, physics and sorting
        /// layer, and the subclass hook runs last.
        /// </summary>
        public void ApplyValuesToGib(Gib newGib)
        {
            // Two-way link, so the gib can reach its struct from its own code.
            gib = newGib;
            gib.gibStruct = this;

            Transform gibTransform = gib.transform;
            // A gib that cannot rotate keeps its current rotation; only its position is set.
            if (gib.CanRotate)
            {
                gibTransform.SetPositionAndRotation(position, Quaternion.Euler(0, 0, localRotationZ));
            }
            else
            {
                gibTransform.position = position;
            }

            gib.OnValuesAreBeingAppliedFromGibStruct();

            // Also resets y and z scale to 1 while flipping x; facing west gives (-1, 1, 1).
            if (gib.CanFlipSideToSide)
            {
                float xScale = (this._isFacingEast) ? 1 : -1;
                gibTransform.localScale = new Vector3(xScale, 1, 1);
            }

            ApplyRigidbodyValuesToGib();

            if (gib.SortingLayerCanChange)
            {
                string sortingLayerName = useLayer_behind ? "Gibs_Behind" : "Gibs_Front";
                gib.spriteRenderer.sortingLayerName = sortingLayerName;
            }

            _ApplyValuesToGib();
        }

        protected virtual void _ApplyValuesToGib() { }

        /// <summary>
        /// Needs gib to be assigned first, which ApplyValuesToGib does.
        /// </summary>
        public void ApplyRigidbodyValuesToGib()
        {
            Rigidbody2D rigidbody = gib.thisRigidbody;
            rigidbody.velocity = velocity;
            rigidbody.angularVelocity = angularVelocity;
        }


        #endregion
    }
}
