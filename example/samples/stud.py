width = 4
height = 5;;__1__
area = height * width;;__2__
print("area:", area);;__3__
