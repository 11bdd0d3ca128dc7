/*
 * Maps the direction from one square to another onto eight facings, numbered 0 to 7. In Calculate,
 * 0, 2, 4 and 6 point toward smaller Y, larger X, larger Y and smaller X, and the odd values are
 * the diagonals between them. GetHeadRotation turns the head at most one step away from a straight
 * body facing.
 */
using System;

namespace Chop.Game.Rooms
{
    public static class Rotation
    {
        public static Byte Calculate(int pX, int pY, int pLookX, int pLookY)
        {
            // The same square matches no branch and returns 0.
            Byte rotation = 0;
            if (pX > pLookX && pY > pLookY) rotation = 7;
            else if (pX < pLookX && pY < pLookY) rotation = 3;
            else if (pX > pLookX && pY < pLookY) rotation = 5;
            else if (pX < pLookX && pY > pLookY) rotation = 1;
            else if (pX > pLookX) rotation = 6;
            else if (pX < pLookX) rotation = 2;
            else if (pY < pLookY) rotation = 4;
            else if (pY > pLookY) rotation = 0;

            return rotation;
        }

        public static byte GetHeadRotation(byte pCurrentRotation, int pX, int pY, int pLookX, int pLookY)
        {
            // Example: with body facing 2 at (3,3), looking at (5,5) gives 3 and looking at (5,3)
            // gives 2.
            if (pCurrentRotation == 2)
            {
                if (pX <= pLookX && pY < pLookY) return 3;
                else if (pX <= pLookX && pY > pLookY) return 1;
                else if (pX < pLookX && pY == pLookY) return 2;
            }
            else if (pCurrentRotation == 4)
            {
                if (pX > pLookX && pY <= pLookY) return 5;
                else if (pX < pLookX && pY <= pLookY) return 3;
                else if (pX == pLookX && pY < pLookY) return 4;
            }
            else if (pCurrentRotation == 6)
            {
                if (pX >= pLookX && pY > pLookY) return 7;
                else if (pX >= pLookX && pY < pLookY) return 5;
                else if (pX > pLookX && pY == pLookY) return 6;
            }
            else if (pCurrentRotation == 0)
            {
                if (pX > pLookX && pY >= pLookY) return 7;
                else if (pX < pLookX && pY >= pLookY) return 1;
                else if (pX == pLookX && pY > pLookY) return 0;
            }
            // 10 is returned for odd body facings and for targets no branch covers, such as one
            // behind the body.
            return 10;
        }
    }
}
