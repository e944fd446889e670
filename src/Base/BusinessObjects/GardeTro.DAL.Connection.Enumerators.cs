/*
 * Enums for the data layer: ten numbered connection choices starting at 1, and the value kinds a
 * stored-procedure parameter can take, numbered implicitly from 0.
 */
using System;

namespace GardeTro.DAL.Connection
{
    public enum ConnectionType
    {
        ConnectionOne = 1,
        ConnectionTwo = 2,
        ConnectionThree = 3,
        ConnectionFour = 4,
        ConnectionFive = 5,
        ConnectionSix = 6,
        ConnectionSeven = 7,
        ConnectionEight = 8,
        ConnectionNine = 9,
        ConnectionTen = 10
    }

    public enum SpParameterType
    {
        String,
        Integer,
        Boolean,
        Decimal,
        DateTime,
        Byte
    }
}
