/*
 * Carries a date and time as seven separate Thrift i32 fields, month through nanosecond, and
 * converts it to and from the Thrift wire form. Write always emits all seven fields with IDs 1 to
 * 7, and Read maps those same IDs back to properties, so the numbers in both methods must stay
 * paired. Read accepts fields in any order and ignores unknown ones, but throws once the struct
 * ends if any of the seven never arrived. Equals and GetHashCode both work from the same seven
 * values, so two instances that compare equal also hash alike.
 */
using System;
using System.Text;


namespace Dalrovik.Guts.Beast.Core
{
  /// <summary>
  /// Timestamp represents an english calendar date and time with the greatest granularity
  /// being nanoseconds. All date/time fields are required; a zero is sent explicitly.
  /// It's generally recommended to use the least amount of granularity necessary.
  /// 
  /// Timestamps are represented in UTC with no concept of timezone or daylight savings time.
  /// </summary>
  public class Timestamp : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Leaves every field at zero; a Timestamp built this way still writes all seven fields, so
    /// zeros go on the wire rather than being omitted.
    /// </summary>
    public Timestamp()
    {
    }

    /// <summary>
    /// Stores the values exactly as given, with no range check, so a month of 13 or a negative
    /// nanosecond is kept and later written unchanged.
    /// </summary>
    public Timestamp(
      int month,
      int day,
      int year,
      int hour,
      int minute,
      int second,
      int nanosecond) : this()
    {
      this.Month = month;
      this.Day = day;
      this.Year = year;
      this.Hour = hour;
      this.Minute = minute;
      this.Second = second;
      this.Nanosecond = nanosecond;
    }

    public int Month { get; set; }

    public int Day { get; set; }

    public int Year { get; set; }

    public int Hour { get; set; }

    public int Minute { get; set; }

    public int Second { get; set; }

    public int Nanosecond { get; set; }

    
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // One flag per field records whether that field arrived with the expected I32 type; a field
      // sent with another type is skipped and leaves its flag false, which makes the checks after
      // the loop throw.
      bool isset_month = false;
      bool isset_day = false;
      bool isset_year = false;
      bool isset_hour = false;
      bool isset_minute = false;
      bool isset_second = false;
      bool isset_nanosecond = false;
      iprot.ReadStructBegin();
      // Loops until the protocol reports a Stop field, so fields may come in any order; if an ID
      // repeats, the later value overwrites the earlier one.
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Month = iprot.ReadI32();
              isset_month = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Day = iprot.ReadI32();
              isset_day = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Year = iprot.ReadI32();
              isset_year = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Hour = iprot.ReadI32();
              isset_hour = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Minute = iprot.ReadI32();
              isset_minute = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Second = iprot.ReadI32();
              isset_second = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Nanosecond = iprot.ReadI32();
              isset_nanosecond = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped rather than rejected, so data carrying extra fields still
          // reads.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      // The required-field checks run only after ReadStructEnd, so the whole struct is consumed
      // before a TProtocolException with INVALID_DATA is raised, and properties already read stay
      // assigned on the object.
      iprot.ReadStructEnd();
      if (!isset_month)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_day)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_year)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_hour)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_minute)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_second)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_nanosecond)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Timestamp");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused; its Name, Type and ID are overwritten before each
      // WriteFieldBegin.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "month";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Month);
      oprot.WriteFieldEnd();
      field.Name = "day";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Day);
      oprot.WriteFieldEnd();
      field.Name = "year";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Year);
      oprot.WriteFieldEnd();
      field.Name = "hour";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Hour);
      oprot.WriteFieldEnd();
      field.Name = "minute";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Minute);
      oprot.WriteFieldEnd();
      field.Name = "second";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Second);
      oprot.WriteFieldEnd();
      field.Name = "nanosecond";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Nanosecond);
      oprot.WriteFieldEnd();
      // No field is conditional here, so the Stop marker always follows exactly seven fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Timestamp;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Compares the seven ints by value; the reference check above only shortcuts the case of the
      // same instance.
      return System.Object.Equals(Month, other.Month)
        && System.Object.Equals(Day, other.Day)
        && System.Object.Equals(Year, other.Year)
        && System.Object.Equals(Hour, other.Hour)
        && System.Object.Equals(Minute, other.Minute)
        && System.Object.Equals(Second, other.Second)
        && System.Object.Equals(Nanosecond, other.Nanosecond);
    }

    /// <summary>
    /// Folds the fields in a fixed order by multiplying the running value by 397 and XOR-ing in the
    /// next field, with unchecked letting the multiply wrap on overflow. An int hashes to its own
    /// value, so Month 1 then Day 2 gives 1, then 1 * 397 ^ 2 = 399; swapping the two fields would
    /// change the result.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (Month.GetHashCode());
        hashcode = (hashcode * 397) ^ (Day.GetHashCode());
        hashcode = (hashcode * 397) ^ (Year.GetHashCode());
        hashcode = (hashcode * 397) ^ (Hour.GetHashCode());
        hashcode = (hashcode * 397) ^ (Minute.GetHashCode());
        hashcode = (hashcode * 397) ^ (Second.GetHashCode());
        hashcode = (hashcode * 397) ^ (Nanosecond.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Produces text of the form "Timestamp(, Month: 1, Day: 2, ...)" with every field listed.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Timestamp(");
      __sb.Append(", Month: ");
      __sb.Append(Month);
      __sb.Append(", Day: ");
      __sb.Append(Day);
      __sb.Append(", Year: ");
      __sb.Append(Year);
      __sb.Append(", Hour: ");
      __sb.Append(Hour);
      __sb.Append(", Minute: ");
      __sb.Append(Minute);
      __sb.Append(", Second: ");
      __sb.Append(Second);
      __sb.Append(", Nanosecond: ");
      __sb.Append(Nanosecond);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
