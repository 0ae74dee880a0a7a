/*
 * Exception type that carries only a message, passed unchanged to the base Exception.
 */
using System;





namespace SpeedDialAssistent

{
    public class BlobException: Exception
    {
        public BlobException(String message)

            : base(message)

        { }
    }
}
