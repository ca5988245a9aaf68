/*
 * A recursive-descent parser over the linked token chain. A single cursor follows NextToken, and
 * each Lex method consumes its construct's tokens and leaves the cursor on the following token.
 * LexFileSyntax fixes the order: magic header, HEADER section, one or more DATA sections, then the
 * magic footer. LexItem, LexSimpleItem, LexParameterList and LexParameter call each other
 * recursively for complex instances, nested lists and typed values. Expect and ExpectKeyword check
 * and consume a token in one step and raise ExpressReadException on a mismatch.
 */
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Turns the token chain of an ISO 10303-21 text into its syntax tree: the header macros and
    /// the entity instances #n=NAME(...); or #n=(A(...)B(...)); of the data section. Any token out
    /// of place raises an ExpressReadException.
    /// </summary>
    internal class Lexer
    {
        /// <summary>
        /// Cursor into the chain; it becomes null after the last token, and Current turns that into
        /// an end-of-file error.
        /// </summary>
        private Token current;

        public Lexer(RootToken inRoot)
        {
            // The root token is skipped, so the first token examined is its successor.
            this.current = inRoot.NextToken;
        }

        /// <summary>
        /// Reads the whole file; with inOnlyHeader the chain ends at the DATA keyword and the data
        /// section comes back empty.
        /// </summary>
        public FileSyntax LexFileSyntax(bool inOnlyHeader)
        {
            this.ExpectKeyword(ExpressFile.MagicHeader);
            this.Expect(TokenKind.Semicolon);
            HeaderSectionSyntax header = this.LexHeaderSection();

            if (inOnlyHeader)
            {
                // int.MinValue as IdMax matches what LexDataSection reports for a section with no
                // instance.
                return new FileSyntax(header, new DataSectionSyntax(new List<EntityInstanceSyntax>(), int.MinValue));
            }

            // A file may hold several data sections; their instances go into one list.
            DataSectionSyntax data = this.LexDataSection();
            // The first section's list is extended in place, so instances of later sections follow
            // in file order.
            List<EntityInstanceSyntax> instances = data.ItemInstances;
            int idMax = data.ItemInstances.Count > 0 ? data.IdMax : int.MinValue;
            // After ENDSEC; another DATA keyword starts a new section; any other token must be the
            // footer keyword.
            while (this.IsKeyword(ExpressFile.DataText))
            {
                DataSectionSyntax next = this.LexDataSection();
                instances.AddRange(next.ItemInstances);
                // For sections whose largest ids are 40 and 25, idMax ends at 40.
                if (next.ItemInstances.Count > 0 && next.IdMax > idMax)
                {
                    idMax = next.IdMax;
                }
            }

            this.ExpectKeyword(ExpressFile.MagicFooter);
            this.Expect(TokenKind.Semicolon);
            return new FileSyntax(header, new DataSectionSyntax(instances, idMax));
        }

        private HeaderSectionSyntax LexHeaderSection()
        {
            this.ExpectKeyword(ExpressFile.HeaderText);
            this.Expect(TokenKind.Semicolon);
            var macros = new List<HeaderMacroSyntax>();
            // If the text ends before ENDSEC, IsKeyword returns false and the Expect below raises
            // the end-of-file error.
            while (!this.IsKeyword(ExpressFile.EndSectionText))
            {
                var name = (KeywordToken)this.Expect(TokenKind.Keyword);
                SyntaxList values = this.LexParameterList();
                this.Expect(TokenKind.Semicolon);
                macros.Add(new HeaderMacroSyntax(name.Value, values));
            }
            this.ExpectKeyword(ExpressFile.EndSectionText);
            this.Expect(TokenKind.Semicolon);
            return new HeaderSectionSyntax(macros);
        }

        /// <summary>
        /// Reads DATA [(parameters)]; then the entity instances up to ENDSEC;. IdMax is the largest
        /// instance id, int.MinValue when there is none.
        /// </summary>
        public DataSectionSyntax LexDataSection()
        {
            this.ExpectKeyword(ExpressFile.DataText);
            // The optional parameter list after DATA is parsed to stay in step with the tokens,
            // but its values are discarded.
            if (this.current != null && this.current.Kind == TokenKind.LeftParen)
            {
                this.LexParameterList();
            }
            this.Expect(TokenKind.Semicolon);

            var instances = new List<EntityInstanceSyntax>();
            int idMax = int.MinValue;
            // Instances are read while the next token is #n. Any other token must be the ENDSEC
            // keyword.
            while (this.current != null && this.current.Kind == TokenKind.EntityInstance)
            {
                var id = (EntityInstanceToken)this.Expect(TokenKind.EntityInstance);
                this.Expect(TokenKind.Equals);
                ItemSyntax item = this.LexItem();
                this.Expect(TokenKind.Semicolon);
                instances.Add(new EntityInstanceSyntax(id, item));
                // Ids need not come in order: for #5, #12, #3 idMax ends at 12.
                if (id.Id > idMax)
                {
                    idMax = id.Id;
                }
            }
            this.ExpectKeyword(ExpressFile.EndSectionText);
            this.Expect(TokenKind.Semicolon);
            return new DataSectionSyntax(instances, idMax);
        }

        /// <summary>
        /// NAME(parameters) gives a simple item, (NAME(...) NAME(...)) a complex one.
        /// </summary>
        private ItemSyntax LexItem()
        {
            // A leading '(' marks a complex instance. Parts are read while keywords follow, so
            // (A(1)B(2)) gives two simple items and () gives an empty complex item.
            if (this.current != null && this.current.Kind == TokenKind.LeftParen)
            {
                this.Expect(TokenKind.LeftParen);
                var items = new List<SimpleItemSyntax>();
                while (this.current != null && this.current.Kind == TokenKind.Keyword)
                {
                    items.Add(this.LexSimpleItem());
                }
                this.Expect(TokenKind.RightParen);
                return new ComplexItemSyntax(items);
            }
            return this.LexSimpleItem();
        }

        private SimpleItemSyntax LexSimpleItem()
        {
            var keyword = (KeywordToken)this.Expect(TokenKind.Keyword);
            // The parameter list is mandatory: a keyword with no '(' fails in LexParameterList's
            // Expect.
            return new SimpleItemSyntax(keyword, this.LexParameterList());
        }

        /// <summary>
        /// Reads ( [parameter {, parameter}] ).
        /// </summary>
        private SyntaxList LexParameterList()
        {
            this.Expect(TokenKind.LeftParen);
            var values = new List<Syntax>();
            // An empty list is handled up front because the loop below always reads one parameter
            // before it looks for a separator.
            if (this.current != null && this.current.Kind == TokenKind.RightParen)
            {
                this.Advance();
                return new SyntaxList(values);
            }
            while (true)
            {
                values.Add(this.LexParameter());
                Token separator = this.Current();
                if (separator.Kind == TokenKind.Comma)
                {
                    // A comma requires another parameter: in (1,) LexParameter meets ')' and
                    // rejects it as "a value".
                    this.Advance();
                }
                else if (separator.Kind == TokenKind.RightParen)
                {
                    this.Advance();
                    return new SyntaxList(values);
                }
                else
                {
                    throw this.Unexpected(separator, "',' or ')'");
                }
            }
        }

        /// <summary>
        /// One value: a number, string, enumeration, reference, $, *, a nested list or a typed
        /// value NAME(value).
        /// </summary>
        private Syntax LexParameter()
        {
            Token token = this.Current();
            switch (token.Kind)
            {
                case TokenKind.Integer:
                    this.Advance();
                    return new IntegerSyntax((IntegerToken)token);
                case TokenKind.Real:
                    this.Advance();
                    return new RealSyntax((RealToken)token);
                case TokenKind.String:
                    this.Advance();
                    return new StringSyntax((StringToken)token);
                case TokenKind.Enumeration:
                    this.Advance();
                    return new EnumerationValueSyntax((EnumerationToken)token);
                case TokenKind.Omitted:
                    this.Advance();
                    return new OmittedSyntax((OmittedToken)token);
                case TokenKind.Asterisk:
                    this.Advance();
                    return new AutoSyntax((AsteriskToken)token);
                case TokenKind.EntityInstance:
                    this.Advance();
                    return new EntityInstanceReferenceSyntax((EntityInstanceToken)token);
                // Nested lists and typed values NAME(value) consume their own tokens, so there is
                // no Advance here.
                case TokenKind.LeftParen:
                    return this.LexParameterList();
                case TokenKind.Keyword:
                    return this.LexSimpleItem();
                default:
                    throw this.Unexpected(token, "a value");
            }
        }

        private Token Current()
        {
            if (this.current == null)
            {
                throw new ExpressReadException("Unexpected end of file");
            }
            return this.current;
        }

        private void Advance()
        {
            // Every caller has already checked that current is not null, either through Current or
            // a Kind test.
            this.current = this.current.NextToken;
        }

        private Token Expect(TokenKind inKind)
        {
            Token token = this.Current();
            if (token.Kind != inKind)
            {
                // The expected text is the TokenKind name, for example Semicolon.
                throw this.Unexpected(token, inKind.ToString());
            }
            this.Advance();
            return token;
        }

        private bool IsKeyword(string inKeyword)
        {
            // The comparison is ordinal, so keywords match only in the exact case of the
            // ExpressFile constants; at end of input this returns false.
            return this.current is KeywordToken keyword && string.Equals(keyword.Value, inKeyword, System.StringComparison.Ordinal);
        }

        private void ExpectKeyword(string inKeyword)
        {
            // Current is called first so that end of input reports end of file rather than a
            // keyword mismatch on a missing token.
            Token token = this.Current();
            if (!this.IsKeyword(inKeyword))
            {
                throw this.Unexpected(token, inKeyword);
            }
            this.Advance();
        }

        private ExpressReadException Unexpected(Token inToken, string inExpected)
        {
            string where = inToken.Line > 0 ? string.Format(" at line {0}, column {1}", inToken.Line, inToken.ColumnBegin) : string.Empty;
            return new ExpressReadException(string.Format("Expected {0} but found '{1}'{2}", inExpected, inToken, where));
        }
    }
}
