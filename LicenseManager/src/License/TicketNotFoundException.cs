/*
 * Declares an exception type that carries no data of its own.
 */
using System;

namespace License
{
    public class TicketNotFoundException : Exception
    {
        public TicketNotFoundException()
        {

        }

    }
}
