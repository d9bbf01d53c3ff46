using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Builds a histogram of count buckets holding count Gaussian samples. Next picks a bucket weighted
/// by those hits.
/// </summary>
public class GaussianRandom
{
    private List<int> m_pValue = new List<int>();
    public List<int> Value { get { return m_pValue; } set { m_pValue = value; } }

    /// <summary>
    /// 기본 생성자
    /// </summary>
    public GaussianRandom()
    {
        // 배열 초기화
        Value.Clear();
    }

    /// <summary>
    /// 가우시안 분포로 정수의 확률을 나타내는 배열을 초기화
    /// </summary>
    /// <param name="mu">가우시안 평균</param>
    /// <param name="sigma">가우시안 표준 편차</param>
    /// <param name="count">생성할 배열 갯수</param>
    public GaussianRandom( double mu, double sigma, int count )
    {
        // 정수로 표현할 배열을 생성
        int[] temp = new int[count];
        Value.AddRange( temp );

        // 디멘젼을 계산한다.
        float dimension = (float)Math.Log( count, 10 ) - 2;
        dimension = dimension <= 0f ? 0f : dimension;

        Random rand = new Random();

        // 비정상적인 상황을 예방하기 위해서 합계를 체크한다.
        while ( count > Value.Sum() )
        {
			for( int i = 0; i < count; ++i )
			{
                // 가우시안 분표로 랜덤 숫자 생성
                double random = NextGaussian( rand, mu, sigma );

                // 생성한 랜덤 수를 배열의 해당 숫자에 매핑
				int answer = ( int )( random * Math.Pow( 10, dimension ) );
				// Samples outside 0..count-1 are discarded and redrawn until exactly count hits
				// are recorded.
				if( answer >= 0 && answer < Value.Count )
				{
					Value[answer]++;
				}

                // 합계 체크
				if( count <= Value.Sum() )
					break;
			}
        }
    }

    /// <summary>
    /// 정규분포를 따르는 난수를 생 성한다.
    /// </summary>
    /// <param name="r">기준 난수</param>
    /// <param name="mu">가우시안 평균</param>
    /// <param name="sigma">가우시안 표준 편차</param>
    /// <returns></returns>
    private double NextGaussian( Random r, double mu = 0, double sigma = 1 )
    {
        var u1 = r.NextDouble();
        var u2 = r.NextDouble();

        var rand_std_normal = Math.Sqrt( -2.0 * Math.Log( u1 ) ) *
                     Math.Sin( 2.0 * Math.PI * u2 );

        var rand_normal = mu + sigma * rand_std_normal;

        return rand_normal;
    }

    /// <summary>
    /// 비율을 반영한 랜덤 수를 반환한다.
    /// </summary>
    /// <returns>
    /// Key = 임의의 정수
    /// Value = 임의의 정수에 해당 되는 배열의 인덱스
    /// </returns>
    public KeyValuePair<int, int> Next()
    {
        // Seeded from a new Guid so that calls close together do not share a time-based seed.
        Random rand = new Random( Guid.NewGuid().GetHashCode() );
        int num = rand.Next( 0, Value.Count );

        var sum = 0;
        var index = 0;

        for ( int i = 0; i < Value.Count; i++ )
        {
            sum += Value[i];

            // The returned index is one-based. If the walk stops while sum is still 0, index
            // becomes Count.
            if ( sum >= num )
            {
                index = ( i + 1 );
                break;
            }
        }

        index = sum == 0 ? Value.Count : index;

        return new KeyValuePair<int, int>( num, index );
    }
}
