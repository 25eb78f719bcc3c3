using System;
using System.Collections.Generic;
using System.Linq;

namespace AltaZa.Encryption.Mivatra
{
    public abstract partial class MivatraLiteVer1pt0
    {
        protected const int MagicNumber = 0x534C; // "SL"
        protected const int FormatVersion = 1;

        protected override IEnumerable<MivatraParam> SupportedParams
        {
            get { return Enum.GetValues(typeof(MivatraParam)).Cast<MivatraParam>(); }
        }

        /// <summary>
        /// Adds the contents, each with its length header and the content that follows it.
        /// </summary>
        protected void PumpContentIntoDictionary()
        {
            // Each content's length header is numbered 100 below it (EncCEK 307, EncCEKLen 207).
            for (var type = InternalFileParamType.ContentEncAlgoId; type <= InternalFileParamType.SignerCert; type++)
            {
                var next = type < InternalFileParamType.SignerCert ? type + 1 : InternalFileParamType.NotUsed;
                _paramInfo.Add(type, new FileParamInfo(InfoType.Content, 0, Status.NotReady, type - 100, next));
            }
        }

        /// <summary>
        /// Places the optional headers by the counts, then each available content after the header,
        /// as long as its length header says. Returns the file size.
        /// </summary>
        protected int PlaceContents()
        {
            UpdateVariableOffsetWhichDependsOnSGNCount();
            UpdateVariableOffsetWhichDependsOnSignerCertCount();
            int offset = ComputeHeaderSize();
            for (var type = InternalFileParamType.ContentEncAlgoId; type != InternalFileParamType.NotUsed; type = _paramInfo[type].NextContentRef)
            {
                var info = _paramInfo[type];
                info.Offset = offset;
                info.Count = Available(type) ? _paramInfo[info.HeaderRef].Value : 0;
                offset += info.Count;
            }
            return offset;
        }

        protected IEnumerable<KeyValuePair<InternalFileParamType, FileParamInfo>> PlacedHeaders
        {
            get { return _paramInfo.Where(p => p.Value.Type != InfoType.Content && p.Value.Count > 0).OrderBy(p => p.Value.Offset); }
        }

        /// <summary>
        /// The internal field of a public one, once it is known to be supported and available.
        /// </summary>
        protected InternalFileParamType ToInternal(MivatraParam param)
        {
            ValidateFileParamTypeValid(param);
            var type = ParseEnum<InternalFileParamType>((int)param);
            ValidateAvailability(type);
            return type;
        }
    }
}
