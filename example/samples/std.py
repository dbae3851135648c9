width = 4
height = 5;;__1__
area = width * height;;__2__
print("area:", area);;__3__
