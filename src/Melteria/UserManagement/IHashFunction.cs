/*
 * Hashes a string by direct call or through an expression tree that can be composed into LINQ
 * queries.
 */
using System;
using System.Linq.Expressions;

namespace Melteria.UserManagement;

public interface IHashFunction
{
    string CreateHash(string input);

    Expression<Func<string, string>> GetHashExpression();
}
