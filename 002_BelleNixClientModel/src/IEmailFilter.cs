/*
 * Abstraction for an email filter whose only member returns a filter expression as a string.
 */
using System;

namespace BelleNix.Client.Model
{
    public interface IEmailFilter
    {
        String GetOdataFilter();
    }
}
