namespace SytaDor
{
  using System;
  using System.Linq;
  using System.Text;
  using System.IO;
  using Trident;

  /// <summary>
  /// A class that represents a tuuid.
  /// </summary>
  public class Tuuid : INtiNetMsgElement
  {
    /// <summary>
    ///   Gets the tuuid value.
    /// </summary>
    public byte[] val = new byte[16];

    /// <summary>
    /// Initializes a new instance of the <see cref="Tuuid"/> class.
    /// </summary>
    public Tuuid()
    {
      System.Guid guid = new System.Guid();
      guid = System.Guid.NewGuid();
      val = guid.ToByteArray();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Tuuid"/> class.
    /// </summary>
    /// <param name="input">
    /// The input byte array.
    /// </param>
    public Tuuid(byte[] input)
    {
      // Decode fills the existing 16-byte val. If input has fewer than 16 bytes, the remaining
      // bytes stay as the values set by the field initializer.
      this.Decode(new MemoryStream(input));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Tuuid"/> class.
    /// </summary>
    /// <param name="clone">
    /// The clone.
    /// </param>
    public Tuuid(Guid clone)
    {
      val = clone.ToByteArray();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Tuuid"/> class.
    /// </summary>
    /// <param name="clone">
    /// The clone.
    /// </param>
    public Tuuid(Tuuid clone)
    {
      // This copies the bytes into a new array, so the two Tuuids do not share storage.
      val = (byte[])clone.ToByteArray().Clone();
    }

    #region Object Overrides

    /// <summary>
    /// Returns a byte array.
    /// </summary>
    /// <returns>
    /// The Uuid value.
    /// </returns>
    public byte[] ToByteArray()
    {
      // This returns the internal array itself, so changing it changes this Tuuid.
      return val;
    }

    /// <summary>
    /// This method determines of this object is equal to another object.
    /// </summary>
    /// <param name="obj">The other object to test.</param>
    /// <returns>True if the objects are equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      bool isEqual = false;
      Tuuid other = obj as Tuuid;
      // Make sure that both values are not null.
      if (other != null)
      {
        byte[] thisVal = ToByteArray();
        byte[] otherVal = other.ToByteArray();
        isEqual = true;
        // The loop walks this array's length, so a shorter other array throws
        // IndexOutOfRangeException. GetHashCode is overridden to match this Equals.
        for (int i = 0; i < thisVal.Length; ++i) 
        {
            if (thisVal[i] != otherVal[i]) 
            {
                isEqual = false;
                break;
            }
        }
      }
      return isEqual;
    }

    /// <summary>
    /// Returns a hash code based on the tuuid bytes, consistent with Equals.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        foreach (byte b in ToByteArray())
        {
          hash = hash * 31 + b;
        }
        return hash;
      }
    }

    /// <summary>
    /// This method formats the object as a string, 
    /// which is the format it is also sent over the network.
    /// </summary>
    /// <returns>The string equivalent of the object.</returns>
    public override string ToString()
    {
      return ToUuidString(this.val);
    }

    /// <summary>
    /// This method converts an array of bytes into a 
    /// string representation of a tuuid byte array.
    /// </summary>
    /// <param name="val">The bytes to be converted</param>
    /// <returns>The string equivalent of the byte array</returns>
    public static string ToUuidString(byte[] val)
    {
      // This writes the bytes in storage order as 8-4-4-4-12 hex groups. It does not reorder the
      // little-endian fields the way Guid.ToString does, so the text differs from Guid's format
      // for the same bytes.
      StringBuilder uuid = new StringBuilder();

      int i = 0;
      for (int j = 0; j < 4; j++)
      {
        uuid.Append(string.Format("{0:X2}", val[i]));
        i++;
      }
      uuid.Append("-");
      for (int j = 0; j < 2; j++)
      {
        uuid.Append(string.Format("{0:X2}", val[i]));
        i++;
      }
      uuid.Append("-");
      for (int j = 0; j < 2; j++)
      {
        uuid.Append(string.Format("{0:X2}", val[i]));
          i++;
      }
      uuid.Append("-");
      for (int j = 0; j < 2; j++)
      {
        uuid.Append(string.Format("{0:X2}", val[i]));
        i++;
      }
      uuid.Append("-");
      for (int j = 0; j < 6; j++)
      {
        uuid.Append(string.Format("{0:X2}", val[i]));
        i++;
      }
      return uuid.ToString();
    }

    #endregion Object Overrides

    #region NtiNetMsgElement methods
    /// <summary>
    /// This method encodes the tuuid.
    /// </summary>
    public virtual void Encode(Stream os)
    {
      os.Write(val, 0, val.Length);
    }

    /// <summary>
    /// This method decodes the NTI input stream.
    /// </summary>
    public virtual void Decode(Stream iS)
    {
      // This reads into val at offset 0. At end of stream, nothing is copied and val keeps its
      // previous contents.
      ByteShift.ReadInput(iS, val, 0, val.Length);
    }

  /// <para>
  /// This method clones the Tuuid class.
  /// </para>
  /// <returns>
  /// cloned tuuid
  /// </returns>
  public virtual Tuuid Clone()
    {
      // The clone gets its own copy of the byte array, through the copy constructor.
      return new Tuuid(this);
    }
        /// <summary>
        /// Accepts a visitor to use in the visitor pattern.
        /// </summary>
        /// <param name="visitor">
        /// A class of type INtiNetMsgElementVisitor.
        /// </param>
        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    #endregion NtiNetMsgElement methods
  }
}
