using System;
using System.Globalization;
using System.Text;

namespace PRIVOLIA.Kernel.Basic
{
    /// <summary>
    /// Reads a command string token by token, for example <c>openMenu "WindowsSkinMenu"</c> or
    /// <c>Fading("form", 5, 100, 20)</c>. Blanks between tokens are skipped.
    /// The Match and Is methods consume the current token only when it fits and return whether it did.
    /// </summary>
    public class CommandParser
    {
        /// <summary>
        /// Kinds of token.
        /// </summary>
        public enum Token
        {
            /// <summary>
            /// No token left.
            /// </summary>
            EndOfInput,
            /// <summary>
            /// A letter or '_', then letters, digits, '_' or '.' (e.g. <c>Keyboard.Change</c>).
            /// </summary>
            Identifier,
            /// <summary>
            /// Text between double quotes; a doubled quote inside stands for one quote.
            /// </summary>
            String,
            /// <summary>
            /// Digits with an optional decimal part (e.g. <c>12</c> or <c>0.5</c>).
            /// </summary>
            Number,
            OpenParenthesis,
            CloseParenthesis,
            /// <summary>
            /// Any other single character, such as ','.
            /// </summary>
            IsolatedChar
        }

        private readonly string _command;
        private int _pos;
        private Token _token;
        private string _value;
        private double _number;

        /// <summary>
        /// Starts reading the command; the first token becomes <see cref="CurrentToken"/>.
        /// </summary>
        public CommandParser(string command)
        {
            _command = command == null ? string.Empty : command;
            Forward();
        }

        /// <summary>
        /// Gets the kind of the current token.
        /// </summary>
        public Token CurrentToken
        {
            get { return _token; }
        }

        /// <summary>
        /// Gets the text of the current token: the unquoted text of a string, the name of an
        /// identifier or the character of an isolated char.
        /// </summary>
        public string StringValue
        {
            get { return _value; }
        }

        public bool MatchIdentifier(string identifier)
        {
            if (_token != Token.Identifier || _value != identifier) return false;
            Forward();
            return true;
        }

        public bool IsIdentifier(out string identifier)
        {
            identifier = _token == Token.Identifier ? _value : null;
            return Match(Token.Identifier);
        }

        public bool IsString(out string value)
        {
            value = _token == Token.String ? _value : null;
            return Match(Token.String);
        }

        public bool IsNumber(out double value)
        {
            value = _token == Token.Number ? _number : 0;
            return Match(Token.Number);
        }

        public bool MatchIsolatedChar(char c)
        {
            if (_token != Token.IsolatedChar || _value[0] != c) return false;
            Forward();
            return true;
        }

        /// <summary>
        /// Consumes the current token if it is of the given kind.
        /// </summary>
        public bool Match(Token token)
        {
            if (_token != token) return false;
            Forward();
            return true;
        }

        /// <summary>
        /// Reads the next token.
        /// </summary>
        private void Forward()
        {
            while (_pos < _command.Length && Char.IsWhiteSpace(_command[_pos])) _pos++;
            _value = null;
            if (_pos >= _command.Length)
            {
                _token = Token.EndOfInput;
                return;
            }
            int start = _pos;
            char c = _command[_pos++];
            if (Char.IsLetter(c) || c == '_')
            {
                while (_pos < _command.Length && (Char.IsLetterOrDigit(_command[_pos]) || _command[_pos] == '_' || _command[_pos] == '.')) _pos++;
                _token = Token.Identifier;
                _value = _command.Substring(start, _pos - start);
            }
            else if (Char.IsDigit(c))
            {
                while (_pos < _command.Length && Char.IsDigit(_command[_pos])) _pos++;
                if (_pos + 1 < _command.Length && _command[_pos] == '.' && Char.IsDigit(_command[_pos + 1]))
                {
                    _pos++;
                    while (_pos < _command.Length && Char.IsDigit(_command[_pos])) _pos++;
                }
                _token = Token.Number;
                _value = _command.Substring(start, _pos - start);
                _number = Double.Parse(_value, CultureInfo.InvariantCulture);
            }
            else if (c == '"')
            {
                // An unterminated string runs to the end of the command.
                StringBuilder b = new StringBuilder();
                while (_pos < _command.Length)
                {
                    c = _command[_pos++];
                    if (c == '"')
                    {
                        if (_pos < _command.Length && _command[_pos] == '"') _pos++;
                        else break;
                    }
                    b.Append(c);
                }
                _token = Token.String;
                _value = b.ToString();
            }
            else if (c == '(') _token = Token.OpenParenthesis;
            else if (c == ')') _token = Token.CloseParenthesis;
            else
            {
                _token = Token.IsolatedChar;
                _value = c.ToString();
            }
        }
    }
}
