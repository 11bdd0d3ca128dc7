/*
 * Describes one furniture type loaded from a furniture_templates row: sprite, type string, size,
 * stack height, colour and flags, exposed through read-only properties. Parse converts each
 * column, then derives the sound machine and jukebox flags from the sprite prefix and, for sprites
 * containing a space, a two-part poster string. The catalogue manager keeps these in a list and
 * looks them up by ID or sprite.
 */
using System;
using System.Linq;
using System.Data;

namespace Chop.Game.Catalogue
{
    public class ItemTemplate
    {
        private int mID;
        private string mSprite;
        private string mType;
        private byte mTypeID;
        private int mLength;
        private int mWidth;
        private double mTop;
        private string mColour;
        private int mRevision;
        private bool mTradeable;
        private bool mRecycleable;
        private bool mDoor;

        private bool mSoundMachine;
        private bool mJukebox;
        /// <summary>
        /// Null unless the sprite contains a space.
        /// </summary>
        public string[] posterString;
        /// <summary>
        /// Parse leaves this at 0; CatalogueProduct.GenerateMessage writes it into catalogue
        /// entries.
        /// </summary>
        public int SpriteID;

        public int ID
        {
            get
            {
                return mID;
            }
        }

        public string Sprite
        {
            get
            {
                return mSprite;
            }
        }

        public string Type
        {
            get
            {
                return mType;
            }
        }

        public byte TypeID
        {
            get
            {
                return mTypeID;
            }
        }

        public int Length
        {
            get
            {
                return mLength;
            }
        }

        public int Width
        {
            get
            {
                return mWidth;
            }
        }

        public double Top
        {
            get
            {
                return mTop;
            }
        }

        public string Colour
        {
            get
            {
                return mColour;
            }
        }

        public int Revision
        {
            get
            {
                return mRevision;
            }
        }

        public bool Tradeable
        {
            get
            {
                return mTradeable;
            }
        }

        public bool Recycleable
        {
            get
            {
                return mRecycleable;
            }
        }

        public bool Door
        {
            get
            {
                return mDoor;
            }
        }

        public bool SoundMachine
        {
            get
            {
                return mSoundMachine;
            }
        }

        public bool Jukebox
        {
            get
            {
                return mJukebox;
            }
        }

        /// <summary>
        /// Throws when a column is missing or fails to convert, such as a typeid above 255; the
        /// manager logs and skips such rows. The boolean columns count as true only when their text
        /// is exactly "1", so "true" or "2" read as false.
        /// </summary>
        public static ItemTemplate Parse(DataRow row)
        {
            ItemTemplate pTemplate = new ItemTemplate()
            {
                mID = Convert.ToInt32(row["id"]),
                mSprite = row["sprite"].ToString(),
                mType = row["type"].ToString(),
                mTypeID = Convert.ToByte(row["typeid"]),
                mLength = Convert.ToInt32(row["length"]),
                mWidth = Convert.ToInt32(row["width"]),
                mTop = Convert.ToDouble(row["top"]),
                mColour = row["colour"].ToString(),
                mRevision = Convert.ToInt32(row["revision"]),
                mTradeable = row["tradeable"].ToString() == "1",
                mRecycleable = row["recycleable"].ToString() == "1",
                mDoor = row["door"].ToString() == "1"
            };
            // Prefix checks are case-sensitive: "sound_machine_a" sets SoundMachine,
            // "Sound_machine_a" does not.
            pTemplate.mSoundMachine = pTemplate.mSprite.StartsWith("sound_machine");
            pTemplate.mJukebox = pTemplate.mSprite.StartsWith("jukebox");
            // Keeps only the first two space-separated parts: "poster 12" gives "poster" and "12",
            // and "a b c" gives "a" and "b".
            if (pTemplate.mSprite.Contains(" "))
            {
                pTemplate.posterString = new string[2];
                pTemplate.posterString[0] = pTemplate.mSprite.Split(' ')[0];
                pTemplate.posterString[1] = pTemplate.mSprite.Split(' ')[1];
            }
            return pTemplate;
        }
    }
}
